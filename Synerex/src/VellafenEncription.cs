using Wesecoui.Encription;

namespace SynerexEnc
{
    /// <summary>
    /// Encrypts and decrypts Synerex's settings files with the given key, handing on to AES.
    /// </summary>
    public static class VellafenEncription
    {
        public static string Encript(string text, string key)
        {
            return new AES().Encrypt(text, key, 256);
        }

        public static string Decript(string text, string key)
        {
            return new AES().Decrypt(text, key, 256);
        }
    }
}
