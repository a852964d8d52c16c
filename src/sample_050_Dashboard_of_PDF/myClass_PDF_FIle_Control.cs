/*
 * Merges, splits, extracts and reorders PDF pages with PdfSharp, and counts the pages of a file.
 * Each operation opens its inputs in Import mode, copies pages into a new PdfDocument, saves it
 * and closes everything. Page numbers are 1-based and are counted while iterating the page
 * collection.
 */
using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

internal class myClass_PDF_FIle_Control
{
    public myClass_PDF_FIle_Control()
    {
    }

    public void PDFmerge(IReadOnlyList<string> fileList, string outputFileName)
    {
        PdfDocument outputDocument = new PdfDocument();
        foreach (string file in fileList)
        {
            // Import mode is what lets pages be copied into another document; files are appended
            // in list order.
            PdfDocument inputDocument = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            foreach (PdfPage page in inputDocument.Pages)
            {
                outputDocument.AddPage(page);
            }
            inputDocument.Close();
        }
        outputDocument.Save(outputFileName);
        outputDocument.Close();
    }

    public int FileOpenCheck(string file)
    {
        try
        {
            // Any failure to open gives 0, so a caller cannot tell an unreadable file from one
            // with zero pages.
            PdfDocument document = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            int pageCount = document.PageCount;
            document.Close();
            return pageCount;
        }
        catch
        {
            return 0;
        }
    }

    public void SplitPdfFile(string inputFile, string outputFile1, string outputFile2, int splitPage)
    {
        PdfDocument outputDocument = new PdfDocument();
        PdfDocument inputDocument = PdfReader.Open(inputFile, PdfDocumentOpenMode.Import);
        int pageNumber = 0;
        foreach (PdfPage page in inputDocument.Pages)
        {
            pageNumber++;
            outputDocument.AddPage(page);
            // Pages 1 to splitPage go to outputFile1 and the rest to outputFile2. With 5 pages and
            // splitPage 2, file 1 gets pages 1-2 and file 2 gets pages 3-5. If splitPage is never
            // reached, outputFile1 is not written and every page goes to outputFile2.
            if (pageNumber == splitPage)
            {
                outputDocument.Save(outputFile1);
                outputDocument.Close();
                outputDocument = new PdfDocument();
            }
        }
        outputDocument.Save(outputFile2);
        outputDocument.Close();
        inputDocument.Close();
    }

    public void ExtractPdfFile(string inputFile, string outputFile, int startPage, int endPage)
    {
        PdfDocument outputDocument = new PdfDocument();
        PdfDocument inputDocument = PdfReader.Open(inputFile, PdfDocumentOpenMode.Import);
        int pageNumber = 0;
        foreach (PdfPage page in inputDocument.Pages)
        {
            pageNumber++;
            // Keeps pages from startPage through endPage inclusive and stops reading at endPage.
            // If endPage comes before startPage, no page is added.
            if (pageNumber >= startPage)
            {
                outputDocument.AddPage(page);
            }
            if (pageNumber == endPage)
            {
                break;
            }
        }
        outputDocument.Save(outputFile);
        outputDocument.Close();
        inputDocument.Close();
    }

    public void SwapPdfFile(string inputFile, string outputFile, List<int> pageList)
    {
        PdfDocument outputDocument = new PdfDocument();
        PdfDocument inputDocument = PdfReader.Open(inputFile, PdfDocumentOpenMode.Import);
        // Output order follows pageList, and each entry rescans the input from page 1. A repeated
        // number copies that page again; a number with no matching page adds nothing.
        foreach (int targetPage in pageList)
        {
            int pageNumber = 0;
            foreach (PdfPage page in inputDocument.Pages)
            {
                pageNumber++;
                if (pageNumber == targetPage)
                {
                    outputDocument.AddPage(page);
                    break;
                }
            }
        }
        outputDocument.Save(outputFile);
        outputDocument.Close();
        inputDocument.Close();
    }
}
