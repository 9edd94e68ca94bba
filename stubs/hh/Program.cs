// Stand-in for the Windows HTML Help viewer hh.exe: reads the named page of a .chm file with
// Debian's libchm and shows its text in a window. With HH_RECORD naming a file, it appends what it
// found there instead ("<chm>::<page>", a tab, the page title or the error), for tests.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal static class Program
{
    [DllImport("libchm.so.1")]
    private static extern IntPtr chm_open(string file);

    [DllImport("libchm.so.1")]
    private static extern void chm_close(IntPtr chm);

    [DllImport("libchm.so.1")]
    private static extern int chm_resolve_object(IntPtr chm, string path, byte[] unit);

    [DllImport("libchm.so.1")]
    private static extern long chm_retrieve_object(IntPtr chm, byte[] unit, byte[] buffer, ulong offset, long length);

    [STAThread]
    private static int Main(string[] args)
    {
        // hh -800 <folder>\RdClient.chm[::page.html]. Mono drops the unquoted backslashes of a
        // Windows-style path when it starts a process, so Find rebuilds the path from the disk.
        string arg = string.Join(" ", args.Where(a => !a.StartsWith("-")));
        int sep = arg.IndexOf("::", StringComparison.Ordinal);
        string name = (sep < 0 ? arg : arg.Substring(0, sep)).Replace('\\', '/');
        string page = sep < 0 ? null : "/" + arg.Substring(sep + 2).Replace('\\', '/').TrimStart('/');
        string file = Find(name.StartsWith("/") ? "/" : ".", name.TrimStart('/'));
        string html = null;
        string error = "Cannot find the help file " + name + ".";
        if (file != null)
        {
            IntPtr chm = chm_open(file);
            error = "Cannot open the help file " + file + ".";
            if (chm != IntPtr.Zero)
            {
                page = page ?? DefaultTopic(Read(chm, "/#SYSTEM"));
                byte[] data = Read(chm, page);
                chm_close(chm);
                html = data == null ? null : Encoding.UTF8.GetString(data);
                error = "The page " + page + " is not in " + file + ".";
            }
        }

        string title = html == null ? null : WebUtility.HtmlDecode(Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value.Trim());
        string record = Environment.GetEnvironmentVariable("HH_RECORD");
        if (!string.IsNullOrEmpty(record))
        {
            File.AppendAllText(record, (file ?? name) + (page == null ? "" : "::" + page) + "\t" + (title ?? error) + "\n");
        }
        else if (html == null)
        {
            MessageBox.Show(error, "HTML Help", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
            Show(title, file, html);
        }

        return html == null ? 1 : 0;
    }

    /// <summary>
    /// The file whose path, with its separators maybe lost, is dir + rest; null when none is.
    /// </summary>
    private static string Find(string dir, string rest)
    {
        if (rest.Length == 0)
        {
            return File.Exists(dir) ? dir : null;
        }

        if (!Directory.Exists(dir))
        {
            return null;
        }

        foreach (string entry in Directory.GetFileSystemEntries(dir))
        {
            string entryName = Path.GetFileName(entry);
            if (rest.StartsWith(entryName, StringComparison.OrdinalIgnoreCase))
            {
                string found = Find(entry, rest.Substring(entryName.Length).TrimStart('/'));
                if (found != null)
                {
                    return found;
                }
            }
        }

        return null;
    }

    private static byte[] Read(IntPtr chm, string path)
    {
        // struct chmUnitInfo: start and length (64 bits each), space, flags, path[513].
        byte[] unit = new byte[544];
        if (chm_resolve_object(chm, path, unit) != 0)
        {
            return null;
        }

        byte[] data = new byte[BitConverter.ToInt64(unit, 8)];
        chm_retrieve_object(chm, unit, data, 0, data.Length);
        return data;
    }

    /// <summary>
    /// The default topic (entry code 2) of the #SYSTEM file: a version, then code, length, data.
    /// </summary>
    private static string DefaultTopic(byte[] system)
    {
        for (int i = 4; system != null && i + 4 <= system.Length; i += 4 + BitConverter.ToUInt16(system, i + 2))
        {
            if (BitConverter.ToUInt16(system, i) == 2)
            {
                return "/" + Encoding.UTF8.GetString(system, i + 4, BitConverter.ToUInt16(system, i + 2)).TrimEnd('\0');
            }
        }

        return "/index.html";
    }

    private static void Show(string title, string file, string html)
    {
        string text = Regex.Replace(html, "<head.*?</head>|<h1.*?</h1>|<!--.*?-->", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        text = Regex.Replace(text, @"\s+", " ");
        text = Regex.Replace(text, "<li[^>]*>", "\n  \u2022 ", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, "</?(p|h[1-6]|ul|br)[^>]*>", "\n\n", RegexOptions.IgnoreCase);
        text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
        text = Regex.Replace(text, @" *\n[ \n]*\n", "\n\n").Trim();
        Font font = new Font(FontFamily.GenericSansSerif, 10f);
        Form form = new Form { Text = title + " - " + Path.GetFileName(file), Size = new Size(640, 480), StartPosition = FormStartPosition.CenterScreen, BackColor = Color.White, Padding = new Padding(12) };
        form.Controls.Add(new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None, BackColor = Color.White, Font = font, Text = text });
        form.Controls.Add(new Label { Dock = DockStyle.Top, Height = 40, Font = new Font(font.FontFamily, 14f, FontStyle.Bold), Text = title });
        Application.Run(form);
    }
}
