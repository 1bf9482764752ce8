// Stand-in for Portable.Text.Encoding (the package is not served here): each call is handed on
// to System.Text.Encoding, with the code-page encodings such as Shift_JIS registered.
namespace Portable.Text
{
    public class Encoding
    {
        readonly System.Text.Encoding encoding;

        Encoding(System.Text.Encoding encoding)
        {
            this.encoding = encoding;
        }

        public static Encoding GetEncoding(string name)
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            return new Encoding(System.Text.Encoding.GetEncoding(name));
        }

        public byte[] GetBytes(string s)
        {
            return encoding.GetBytes(s);
        }

        public string GetString(byte[] bytes)
        {
            return encoding.GetString(bytes);
        }
    }
}
