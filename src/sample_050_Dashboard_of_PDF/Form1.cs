/*
 * Runs a PDF tool window. Dropped files are filtered and listed for merging in list order, and one
 * target file can be split, cut to a page range or have two of its pages swapped. Each page job
 * first checks the target file and the output folder with Target_Page_Count and validates its page
 * boxes with Page_In_Range. It then names its outputs with Output_File_Name and runs inside
 * Run_PDF_Job, which shows either success or the exception message in label_Status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public partial class Form1 : Form
{
    private myClass_ListBox_Control listBox_Control = new myClass_ListBox_Control();
    private myClass_PDF_FIle_Control pdf_Control = new myClass_PDF_FIle_Control();
    private myClass_TextBox_Control textBox_Control = new myClass_TextBox_Control();
    private myClass_File_Folder_Operation file_Folder_Operation = new myClass_File_Folder_Operation();

    public Form1()
    {
        InitializeComponent();
    }

    private void listBox_FileList_DragEnter(object sender, DragEventArgs e)
    {
        listBox_Control.DragEnter(e);
    }

    private void listBox_FileList_DragDrop(object sender, DragEventArgs e)
    {
        foreach (string file in listBox_Control.DragDrop(e))
        {
            // A result of 0 from FileOpenCheck is taken to mean the file is not a usable PDF. That
            // file is skipped with a status message, and the rest of the drop is still added.
            if (pdf_Control.FileOpenCheck(file) == 0)
            {
                label_Status.Text = "PDFではないため除外しました：" + file;
                continue;
            }
            listBox_FileList.Items.Add(file);
        }
    }

    private void button_Up_Click(object sender, EventArgs e)
    {
        listBox_Control.Up_one_item_in_the_Listbox(listBox_FileList);
    }

    private void button_Down_Click(object sender, EventArgs e)
    {
        listBox_Control.Down_one_item_in_the_Listbox(listBox_FileList);
    }

    private void button_Delete_Click(object sender, EventArgs e)
    {
        listBox_Control.Selected_item_delete(listBox_FileList);
    }

    private void button_Clear_Click(object sender, EventArgs e)
    {
        listBox_Control.All_list_clear(listBox_FileList);
    }

    private void button_OutputFolder_Click(object sender, EventArgs e)
    {
        string folder = file_Folder_Operation.FolderSelectDialog();
        if (folder != "")
        {
            textBox_OutputFolder.Text = folder;
        }
    }

    private void button_Merge_Click(object sender, EventArgs e)
    {
        if (listBox_FileList.Items.Count == 0 || textBox_OutputFolder.Text == "")
        {
            label_Status.Text = "結合するPDFファイルと出力フォルダを指定してください。";
            return;
        }
        string outputFile = Path.Combine(textBox_OutputFolder.Text, "merge.pdf");
        // Items are read in their displayed order, so Up and Down decide the page order of the
        // merged file. The output name is fixed, so every merge targets the same file.
        Run_PDF_Job(outputFile, () => pdf_Control.PDFmerge(listBox_FileList.Items.Cast<string>().ToList(), outputFile));
    }

    private void button_TargetFile_Click(object sender, EventArgs e)
    {
        string file = file_Folder_Operation.FileSelectDialog();
        if (file != "")
        {
            textBox_TargetFile.Text = file;
            // The count is shown even when it is 0 for a file that did not open.
            label_PageCount.Text = pdf_Control.FileOpenCheck(file) + " ページ";
        }
    }

    private void textBox_Page_KeyPress(object sender, KeyPressEventArgs e)
    {
        textBox_Control.Numeric_Only_Input((TextBox)sender, e);
    }

    private void button_Split_Click(object sender, EventArgs e)
    {
        int pageCount = Target_Page_Count();
        int page;
        // The upper bound is pageCount - 1, so neither part can be empty. A one-page file gives
        // the range 1 to 0, which is always refused.
        if (pageCount == 0 || !Page_In_Range(textBox_SplitPage, 1, pageCount - 1, out page))
        {
            return;
        }
        string outputFile1 = Output_File_Name("_1.pdf");
        string outputFile2 = Output_File_Name("_2.pdf");
        Run_PDF_Job(outputFile1 + ", " + outputFile2, () => pdf_Control.SplitPdfFile(textBox_TargetFile.Text, outputFile1, outputFile2, page));
    }

    private void button_Extract_Click(object sender, EventArgs e)
    {
        int pageCount = Target_Page_Count();
        int startPage, endPage;
        // The end page's minimum is the parsed start page, so a reversed range such as 3 to 2 is
        // refused. Short-circuiting guarantees startPage is set before it is used.
        if (pageCount == 0 || !Page_In_Range(textBox_ExtractStart, 1, pageCount, out startPage)
            || !Page_In_Range(textBox_ExtractEnd, startPage, pageCount, out endPage))
        {
            return;
        }
        string outputFile = Output_File_Name("_" + startPage + "-" + endPage + ".pdf");
        Run_PDF_Job(outputFile, () => pdf_Control.ExtractPdfFile(textBox_TargetFile.Text, outputFile, startPage, endPage));
    }

    private void button_Swap_Click(object sender, EventArgs e)
    {
        int pageCount = Target_Page_Count();
        int page1, page2;
        if (pageCount == 0 || !Page_In_Range(textBox_SwapPage1, 1, pageCount, out page1)
            || !Page_In_Range(textBox_SwapPage2, 1, pageCount, out page2))
        {
            return;
        }
        // Builds the order 1..n and exchanges two entries. For 4 pages, with page1 = 1 and page2 =
        // 4, the order becomes [4, 2, 3, 1]. Equal page numbers leave the order unchanged.
        List<int> pageList = Enumerable.Range(1, pageCount).ToList();
        pageList[page1 - 1] = page2;
        pageList[page2 - 1] = page1;
        string outputFile = Output_File_Name("_swap.pdf");
        Run_PDF_Job(outputFile, () => pdf_Control.SwapPdfFile(textBox_TargetFile.Text, outputFile, pageList));
    }

    private int Target_Page_Count()
    {
        // Returns 0 both for an unreadable target and for an empty output folder, so callers only
        // need to test for 0.
        int pageCount = pdf_Control.FileOpenCheck(textBox_TargetFile.Text);
        if (pageCount == 0 || textBox_OutputFolder.Text == "")
        {
            label_Status.Text = "対象のPDFファイルと出力フォルダを指定してください。";
            return 0;
        }
        return pageCount;
    }

    private bool Page_In_Range(TextBox textBox, int minPage, int maxPage, out int page)
    {
        // Empty or non-numeric text fails TryParse, and the status message shows the allowed
        // bounds.
        if (int.TryParse(textBox.Text, out page) && minPage <= page && page <= maxPage)
        {
            return true;
        }
        label_Status.Text = "ページは " + minPage + " ～ " + maxPage + " で指定してください。";
        return false;
    }

    private string Output_File_Name(string suffix)
    {
        // The target's extension is dropped before the suffix is added. For example, four.pdf with
        // the suffix _swap.pdf becomes four_swap.pdf in the output folder.
        return Path.Combine(textBox_OutputFolder.Text, Path.GetFileNameWithoutExtension(textBox_TargetFile.Text) + suffix);
    }

    private void Run_PDF_Job(string outputFile, Action job)
    {
        // The job runs synchronously on the UI thread. outputFile only feeds the success message,
        // which is why Split passes two names joined by a comma.
        try
        {
            job();
            label_Status.Text = "出力しました：" + outputFile;
        }
        catch (Exception ex)
        {
            label_Status.Text = "エラー：" + ex.Message;
        }
    }
}
