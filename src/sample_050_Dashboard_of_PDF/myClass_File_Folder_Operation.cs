/*
 * Detects a file's text encoding, reads it as lines, writes text back out, and opens folder or PDF
 * file pickers. ReadData calls GetEncoding, which loads the whole file and hands the bytes to
 * GetCode. GetCode checks in a fixed order: binary or UTF-16, then pure ASCII, then JIS escape
 * sequences. Only then does it score Shift_JIS, EUC-JP and UTF-8 byte patterns against each other.
 * The three DataOutput methods create the target folder first and differ only in the encoding they
 * use.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal class myClass_File_Folder_Operation
{
    public myClass_File_Folder_Operation()
    {
    }

    public Encoding GetEncoding(string file_path)
    {
        // The whole file is read into memory, so detection cost grows with file size.
        return GetCode(File.ReadAllBytes(file_path));
    }

    public string[] ReadData(string file_path)
    {
        Encoding encoding = GetEncoding(file_path);
        StringBuilder builder = new StringBuilder();
        using (StreamReader reader = new StreamReader(file_path, encoding))
        {
            while (!reader.EndOfStream)
            {
                // AppendLine ends each line with Environment.NewLine, which is also the separator
                // the split below uses.
                builder.AppendLine(reader.ReadLine());
            }
        }
        // Because every line ends with a newline, the split leaves one empty element at the end,
        // e.g. lines "a","b" give "a\r\nb\r\n" and then ["a","b",""].
        string[] lines = builder.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
        // Drops that trailing empty element; an empty file splits to [""] and becomes an empty
        // array.
        Array.Resize(ref lines, lines.Length - 1);
        return lines;
    }

    public void DataOutput(string file_path, bool is_OverWrite, StringBuilder data, Encoding encoding)
    {
        string directory = Path.GetDirectoryName(Path.GetFullPath(file_path));
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        // The append argument is the inverse of is_OverWrite: true replaces the file, false
        // appends to it.
        using (StreamWriter writer = new StreamWriter(file_path, !is_OverWrite, encoding))
        {
            writer.Write(data);
        }
    }

    public void DataOutput_Shift_jis(string file_path, bool is_OverWrite, StringBuilder data)
    {
        string directory = Path.GetDirectoryName(Path.GetFullPath(file_path));
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        using (StreamWriter writer = new StreamWriter(file_path, !is_OverWrite, Encoding.GetEncoding("shift_jis")))
        {
            writer.Write(data);
        }
    }

    public void DataOutput_utf8(string file_path, bool is_OverWrite, StringBuilder data)
    {
        string directory = Path.GetDirectoryName(Path.GetFullPath(file_path));
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        using (StreamWriter writer = new StreamWriter(file_path, !is_OverWrite, Encoding.UTF8))
        {
            writer.Write(data);
        }
    }

    private Encoding GetCode(byte[] bytes)
    {
        const int jisCodePage = 50220;
        const int eucCodePage = 51932;
        const int sjisCodePage = 932;

        int length = bytes.Length;

        // Binary check (and UTF-16 detection)
        bool isBinary = false;
        // The loop keeps scanning after binary is flagged so that a later 0x00 followed by a byte
        // up to 0x7F can still return UTF-16.
        for (int i = 0; i < length; i++)
        {
            byte b1 = bytes[i];
            if (b1 <= 0x06 || b1 == 0x7F || b1 == 0xFF)
            {
                isBinary = true;
                if (b1 == 0x00 && i < length - 1 && bytes[i + 1] <= 0x7F)
                {
                    return Encoding.Unicode;
                }
            }
        }
        if (isBinary)
        {
            // Any byte in 0x00-0x06, 0x7F or 0xFF without that UTF-16 pairing ends detection here.
            return Encoding.Default;
        }

        // ASCII only
        bool isAscii = true;
        for (int i = 0; i < length; i++)
        {
            byte b1 = bytes[i];
            if (b1 == 0x1B || b1 >= 0x80)
            {
                isAscii = false;
                break;
            }
        }
        // No escape byte and nothing at or above 0x80 means plain ASCII; an empty file also lands
        // here.
        if (isAscii)
        {
            return Encoding.ASCII;
        }

        // JIS escape sequences
        for (int i = 0; i < length - 2; i++)
        {
            // The loop bound i < length - 2 guarantees b2 and b3 exist; the nested checks extend
            // the same guard to four and six bytes.
            if (bytes[i] != 0x1B)
            {
                continue;
            }
            byte b2 = bytes[i + 1];
            byte b3 = bytes[i + 2];

            if (b2 == 0x24 && (b3 == 0x40 || b3 == 0x42))
            {
                return Encoding.GetEncoding(jisCodePage);
            }
            if (b2 == 0x28 && (b3 == 0x42 || b3 == 0x4A || b3 == 0x49))
            {
                return Encoding.GetEncoding(jisCodePage);
            }
            if (i < length - 3)
            {
                byte b4 = bytes[i + 3];
                if (b2 == 0x24 && b3 == 0x28 && b4 == 0x44)
                {
                    return Encoding.GetEncoding(jisCodePage);
                }
                if (i < length - 5
                    && b2 == 0x26 && b3 == 0x40 && b4 == 0x1B
                    && bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42)
                {
                    return Encoding.GetEncoding(jisCodePage);
                }
            }
        }

        // Shift_JIS score
        int sjis = 0;
        // Each score counts the bytes covered by valid multi-byte sequences and skips the bytes a
        // match consumed. For E3 81 82 this loop scores 2, the EUC loop scores 0 and the UTF-8
        // loop scores 3, so UTF-8 wins.
        for (int i = 0; i < length - 1; i++)
        {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];
            bool leadOk = (b1 >= 0x81 && b1 <= 0x9F) || (b1 >= 0xE0 && b1 <= 0xFC);
            bool trailOk = (b2 >= 0x40 && b2 <= 0x7E) || (b2 >= 0x80 && b2 <= 0xFC);
            if (leadOk && trailOk)
            {
                sjis += 2;
                i++;
            }
        }

        // EUC-JP score
        int euc = 0;
        for (int i = 0; i < length - 1; i++)
        {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];
            if ((b1 >= 0xA1 && b1 <= 0xFE && b2 >= 0xA1 && b2 <= 0xFE)
                || (b1 == 0x8E && b2 >= 0xA1 && b2 <= 0xDF))
            {
                euc += 2;
                i++;
            }
            else if (i < length - 2)
            {
                byte b3 = bytes[i + 2];
                if (b1 == 0x8F && b2 >= 0xA1 && b2 <= 0xFE && b3 >= 0xA1 && b3 <= 0xFE)
                {
                    euc += 3;
                    i += 2;
                }
            }
        }

        // UTF-8 score
        int utf8 = 0;
        for (int i = 0; i < length - 1; i++)
        {
            byte b1 = bytes[i];
            byte b2 = bytes[i + 1];
            if (b1 >= 0xC0 && b1 <= 0xDF && b2 >= 0x80 && b2 <= 0xBF)
            {
                utf8 += 2;
                i++;
            }
            else if (i < length - 2)
            {
                byte b3 = bytes[i + 2];
                if (b1 >= 0xE0 && b1 <= 0xEF && b2 >= 0x80 && b2 <= 0xBF && b3 >= 0x80 && b3 <= 0xBF)
                {
                    utf8 += 3;
                    i += 2;
                }
            }
        }

        // Only a strict winner is chosen; any tie, including all three scores at zero, falls
        // through to Encoding.Default.
        if (euc > sjis && euc > utf8)
        {
            return Encoding.GetEncoding(eucCodePage);
        }
        if (sjis > euc && sjis > utf8)
        {
            return Encoding.GetEncoding(sjisCodePage);
        }
        if (utf8 > euc && utf8 > sjis)
        {
            return Encoding.UTF8;
        }
        return Encoding.Default;
    }

    public string FolderSelectDialog()
    {
        // Stays an empty string when the user cancels, so callers must test for "".
        string selectedPath = "";
        FolderBrowserDialog dialog = new FolderBrowserDialog();
        dialog.Description = "フォルダを指定してください。";
        dialog.RootFolder = Environment.SpecialFolder.Desktop;
        dialog.SelectedPath = "C:\\Windows";
        dialog.ShowNewFolderButton = true;
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            selectedPath = dialog.SelectedPath;
        }
        dialog.Dispose();
        return selectedPath;
    }

    /// <summary>
    /// Returns the chosen PDF path, or an empty string if the dialog is cancelled.
    /// </summary>
    public string FileSelectDialog()
    {
        string fileName = "";
        OpenFileDialog dialog = new OpenFileDialog();
        dialog.Title = "開くファイルを選択してください";
        dialog.RestoreDirectory = true;
        dialog.Filter = "PDFファイル(*.pdf)|*.pdf";
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            fileName = dialog.FileName;
        }
        dialog.Dispose();
        return fileName;
    }
}
