// Stand-in for the support tool SupportTool.exe: packs what its arguments name into
// <desktop>/ZIPFILENAME.zip: the event log EVENTLOGNAME, the log files LOGFILENAME (a pattern,
// looked for in the working folder and in <application data>/PRODUCTNAME) and the registry key
// REGKEYHOME with its subkeys. It prints the zip's path.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Win32;

internal static class Program
{
    private static int Main(string[] args)
    {
        // Arguments are NAME=value; the caller quotes values that may hold spaces.
        Dictionary<string, string> arg = args.Select(a => a.Split(new[] { '=' }, 2)).Where(a => a.Length == 2).ToDictionary(a => a[0].ToUpperInvariant(), a => a[1].Trim('"'));
        if (!arg.TryGetValue("ZIPFILENAME", out string zipName))
        {
            Console.Error.WriteLine("usage: SupportTool ZIPFILENAME=name [PRODUCTNAME=name] [LOGFILENAME=pattern] [REGKEYHOME=key] [EVENTLOGNAME=log]");
            return 2;
        }

        string folder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        Directory.CreateDirectory(folder);
        string zipPath = Path.Combine(folder, zipName + ".zip");
        using (ZipArchive zip = new ZipArchive(File.Create(zipPath), ZipArchiveMode.Create))
        {
            if (arg.TryGetValue("EVENTLOGNAME", out string logName))
            {
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(logName + ".evt.txt").Open()))
                {
                    try
                    {
                        foreach (EventLogEntry entry in new EventLog(logName).Entries)
                        {
                            writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}", entry.TimeGenerated, entry.EntryType, entry.Source, entry.Message);
                        }
                    }
                    catch (Exception e)
                    {
                        writer.WriteLine(e.Message);
                    }
                }
            }

            if (arg.TryGetValue("LOGFILENAME", out string pattern))
            {
                string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), arg.TryGetValue("PRODUCTNAME", out string product) ? product : "");
                foreach (string file in new[] { ".", appData }.Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, pattern)))
                {
                    using (Stream source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), target = zip.CreateEntry("logs/" + Path.GetFileName(file)).Open())
                    {
                        source.CopyTo(target);
                    }
                }
            }

            if (arg.TryGetValue("REGKEYHOME", out string keyName))
            {
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("registry.txt").Open()))
                {
                    int slash = (keyName + "\\").IndexOf('\\');
                    string hive = keyName.Substring(0, slash).ToUpperInvariant();
                    RegistryKey root = hive == "HKCU" || hive == "HKEY_CURRENT_USER" ? Registry.CurrentUser : hive == "HKCR" || hive == "HKEY_CLASSES_ROOT" ? Registry.ClassesRoot : Registry.LocalMachine;
                    Write(writer, root, keyName.Substring(Math.Min(slash + 1, keyName.Length)));
                }
            }
        }

        Console.WriteLine(zipPath);
        return 0;
    }

    /// <summary>
    /// Writes the key's values as [key] and "name"=value lines, then its subkeys the same way.
    /// </summary>
    private static void Write(StreamWriter writer, RegistryKey root, string path)
    {
        using (RegistryKey key = root.OpenSubKey(path))
        {
            writer.WriteLine("[{0}\\{1}]{2}", root.Name, path, key == null ? " missing" : "");
            if (key == null)
            {
                return;
            }

            foreach (string name in key.GetValueNames())
            {
                object value = key.GetValue(name);
                string text = value is byte[] bytes ? BitConverter.ToString(bytes) : value is string[] lines ? string.Join("|", lines) : Convert.ToString(value);
                writer.WriteLine("\"{0}\"={1}:{2}", name, key.GetValueKind(name), text);
            }

            writer.WriteLine();
            foreach (string sub in key.GetSubKeyNames())
            {
                Write(writer, root, path + "\\" + sub);
            }
        }
    }
}
