/*
 * Recovers text by XOR-ing each character with an integer key, but only for callers in the same
 * assembly.
 */
using System.Text;

internal class Module1
{
    public static string Decode(string text, int key)
    {
        // Callers from other assemblies get null instead.
        if (System.Reflection.Assembly.GetExecutingAssembly().FullName == System.Reflection.Assembly.GetCallingAssembly().FullName)
        {
            StringBuilder s = new StringBuilder();
            string x = text;
            for (int i = 0, length = x.Length; i < length; i++)
                s.Append((char)(x[i] ^ key));
            return s.ToString();
        }
        return null;
    }
}
