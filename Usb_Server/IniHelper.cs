/*
 * Reads four values from the [Server] section of an INI file in a single pass over its lines. Each
 * section header sets or clears inServer, so only keys between "[Server]" and the next header
 * count. Keys outside that section, lines without '=' and unknown keys are skipped.
 */
using System.IO;

namespace Usb_Server
{
    /// <summary>
    /// 读取 ServerConfig.ini 的 [Server] 节: Server、User、Pass、Port (加密后的值, 由 config 解密)。
    /// 文件不存在时抛出异常, 缺少的键为 ""。
    /// </summary>
    public static class IniHelper
    {
        public static void ReadIni(string path, out string server, out string user, out string pass, out string port)
        {
            server = user = pass = port = "";
            bool inServer = false;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    // The header match is exact after trimming, so "[server]" or "[Server] ;x"
                    // switches inServer off.
                    inServer = line == "[Server]";
                    continue;
                }
                int eq = line.IndexOf('=');
                if (!inServer || eq < 0)
                {
                    continue;
                }
                // Only the first '=' splits the line, so a value may itself contain '='. A key
                // given twice keeps its last value.
                string value = line.Substring(eq + 1).Trim();
                switch (line.Substring(0, eq).Trim())
                {
                    case "Server": server = value; break;
                    case "User": user = value; break;
                    case "Pass": pass = value; break;
                    case "Port": port = value; break;
                }
            }
        }
    }
}
