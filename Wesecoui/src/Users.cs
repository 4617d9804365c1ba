/*
 * Holds one user's name, password, allowed time and remaining time as plain strings, each property
 * reading and writing its own private field without checks.
 */
namespace Wesecoui
{
    public class Users
    {
        private string username;
        private string password;
        private string allowedtime;
        private string remainingtime;
        public string UserName { get => username; set => username = value; }
        public string Password { get => password; set => password = value; }
        public string AllowedTime { get => allowedtime; set => allowedtime = value; }
        public string RemainingTime { get => remainingtime; set => remainingtime = value; }
    }
}
