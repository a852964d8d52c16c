/*
 * Drives Form1 through its named controls by setting text boxes, clicking buttons and raising
 * drag-drop and key events by reflection. Each test gets a fresh, shown form and a random temp
 * folder with an output subfolder. Source PDFs are generated with PdfSharp so that each page's
 * width identifies it, and Widths reads an output file back to check which pages landed where.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Form1Tests : IDisposable
{
    private readonly Form1 form = new Form1();
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string outputFolder;

    public Form1Tests()
    {
        outputFolder = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
        // The form is shown so its buttons are selectable, because PerformClick raises Click only
        // on a selectable control.
        form.Show();
        Type("textBox_OutputFolder", outputFolder);
    }

    public void Dispose()
    {
        form.Dispose();
        Directory.Delete(folder, true);
    }

    private T Find<T>(string name) where T : Control
    {
        // Searches nested containers too. A missing name throws because the result array is empty.
        return (T)form.Controls.Find(name, true)[0];
    }

    private void Type(string name, string text)
    {
        Find<TextBox>(name).Text = text;
    }

    private void Click(string name)
    {
        Find<Button>(name).PerformClick();
    }

    private static void Raise(Control control, string method, EventArgs e)
    {
        // Calls Control's protected OnXxx method, which raises the event and runs the form's
        // handler without real input.
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }

    private string MakePdf(string name, params int[] widths)
    {
        string file = Path.Combine(folder, name);
        PdfDocument document = new PdfDocument();
        foreach (int width in widths)
        {
            // Widths 200 and 201 give two pages of those widths, so each output page can be traced
            // back to its source.
            document.AddPage().Width = XUnit.FromPoint(width);
        }
        document.Save(file);
        return file;
    }

    private int[] Widths(string name)
    {
        PdfDocument document = PdfReader.Open(Path.Combine(outputFolder, name), PdfDocumentOpenMode.Import);
        // The file is opened in Import mode only to read sizes. Widths are truncated to int so
        // they can be compared with MakePdf's integers.
        return document.Pages.Cast<PdfPage>().Select(page => (int)page.Width.Point).ToArray();
    }

    private ListBox Drop(params string[] files)
    {
        ListBox listBox = Find<ListBox>("listBox_FileList");
        DataObject data = new DataObject(DataFormats.FileDrop, files);
        // Raises DragDrop on the list box directly with FileDrop data, without going through
        // DragEnter.
        Raise(listBox, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        return listBox;
    }

    [Fact]
    public void Drop_LeavesOutNonPdf_AndUpDownSetTheMergedPageOrder()
    {
        string text = Path.Combine(folder, "note.txt");
        File.WriteAllText(text, "note");
        ListBox listBox = Drop(MakePdf("a.pdf", 100), text, MakePdf("b.pdf", 200, 201));
        Assert.Equal(2, listBox.Items.Count);
        Assert.Contains("note.txt", Find<Label>("label_Status").Text);

        // Moving b.pdf up puts its two pages first. The later Down step expects the selection to
        // have followed the moved item.
        listBox.SelectedIndex = 1;
        Click("button_Up");
        Click("button_Merge");
        Assert.Equal(new[] { 200, 201, 100 }, Widths("merge.pdf"));

        Click("button_Down");
        Click("button_Merge");
        Assert.Equal(new[] { 100, 200, 201 }, Widths("merge.pdf"));
    }

    [Fact]
    public void Delete_RemovesTheSelectedFile_AndClearEmptiesTheList()
    {
        string first = MakePdf("a.pdf", 100);
        ListBox listBox = Drop(first, MakePdf("b.pdf", 200));
        // After the last item is deleted, the selection is expected to move to the remaining item
        // at index 0.
        listBox.SelectedIndex = 1;
        Click("button_Delete");
        Assert.Equal(new object[] { first }, listBox.Items.Cast<object>());
        Assert.Equal(0, listBox.SelectedIndex);

        Click("button_Clear");
        Assert.Empty(listBox.Items);
    }

    [Fact]
    public void Merge_WithAnEmptyList_WritesNothing()
    {
        Click("button_Merge");
        Assert.Empty(Directory.GetFiles(outputFolder));
    }

    [Fact]
    public void Split_WritesBothParts()
    {
        Type("textBox_TargetFile", MakePdf("four.pdf", 100, 101, 102, 103));
        Type("textBox_SplitPage", "1");
        Click("button_Split");
        Assert.Equal(new[] { 100 }, Widths("four_1.pdf"));
        Assert.Equal(new[] { 101, 102, 103 }, Widths("four_2.pdf"));
    }

    [Fact]
    public void Extract_WritesTheRange()
    {
        Type("textBox_TargetFile", MakePdf("four.pdf", 100, 101, 102, 103));
        Type("textBox_ExtractStart", "2");
        Type("textBox_ExtractEnd", "3");
        Click("button_Extract");
        Assert.Equal(new[] { 101, 102 }, Widths("four_2-3.pdf"));
    }

    [Fact]
    public void Swap_ExchangesTheTwoPages()
    {
        Type("textBox_TargetFile", MakePdf("four.pdf", 100, 101, 102, 103));
        Type("textBox_SwapPage1", "1");
        Type("textBox_SwapPage2", "4");
        Click("button_Swap");
        Assert.Equal(new[] { 103, 101, 102, 100 }, Widths("four_swap.pdf"));
    }

    [Fact]
    public void PageJobs_RefuseANonPdfTarget_AnEmptyPageBox_AndAPageOutOfRange()
    {
        string text = Path.Combine(folder, "note.txt");
        File.WriteAllText(text, "note");
        // Each step hits one refusal: a text file as target, Swap with an empty second box, split
        // page 4 of 4 (at most 3 is allowed), and a reversed extract range.
        Type("textBox_TargetFile", text);
        Type("textBox_SplitPage", "1");
        Click("button_Split");

        Type("textBox_TargetFile", MakePdf("four.pdf", 100, 101, 102, 103));
        Type("textBox_SwapPage1", "1");
        Click("button_Swap");

        Type("textBox_SplitPage", "4");
        Click("button_Split");
        Type("textBox_ExtractStart", "3");
        Type("textBox_ExtractEnd", "2");
        Click("button_Extract");

        Assert.Empty(Directory.GetFiles(outputFolder));
    }

    [Fact]
    public void PageBox_KeepsDigitsAndBackspace_AndHandlesALetter()
    {
        TextBox textBox = Find<TextBox>("textBox_SplitPage");
        // Only the letter is expected to be marked Handled; the digit and the backspace are left
        // alone.
        foreach (char key in "7\ba")
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Raise(textBox, "OnKeyPress", e);
            Assert.Equal(key == 'a', e.Handled);
        }
    }
}
