/*
 * Extracts plain text from a file, choosing the reader by extension: parse sends .txt to a
 * StreamReader, .doc and .docx to a hidden Word automation instance, and .pdf to a PDFBox text
 * stripper. Any other extension returns null. The path is fixed at construction and each extractor
 * reopens it on every call, so the public extractors can also be called directly without the
 * extension check.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Word = Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Word;
using org.pdfbox.pdmodel;
using org.pdfbox.util;

namespace AlneVio
{
    public class FileParse
    {
        /// <summary>
        /// Path given to the constructor; nothing read from it is cached between calls.
        /// </summary>
        string _path;
        public FileParse
        (string path)
        {
            _path= path;
        }
        
        public string parse()
        {
            // Lowercasing lets "Report.PDF" and "report.pdf" take the same branch.
            switch (Path.GetExtension(_path).ToLower())
            {
                case ".txt":
                    return txt();
                case ".doc":
                    return doc();
                case ".pdf":
                    return pdf();
                      // Both Word formats share the same automation path.
                      case ".docx":
                    return doc();
                default:
                    // Unsupported types give null rather than an exception, so callers must check
                    // the result.
                    return null;
            }
        }
        
        public string txt()
        {
            StreamReader read= new StreamReader(_path, System.Text.Encoding.Default);
            string content= read.ReadToEnd();
            read.Close();
            read.Dispose();
            return content;
        }
        
        public string doc()
        {
            // Each call launches its own Word instance, kept hidden, and quits it before
            // returning.
            Microsoft.Office.Interop.Word.ApplicationClass application = new Microsoft.Office.Interop.Word.ApplicationClass();
            application.Visible = false;
            Microsoft.Office.Interop.Word.Documents documents =application.Documents;
            Microsoft.Office.Interop.Word.Document document = null;
            object fileName = _path;
            // Missing.Value fills every optional COM argument so Word applies its own defaults.
            object missing = Missing.Value;
            object readOnly = Missing.Value;
            document = documents.Open(ref fileName, ref missing, ref readOnly, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            document.Select();
            // The text is read before Close, because the document is no longer usable afterwards.
            string content =  document.Content.Text;
            document.Close(ref missing, ref missing, ref missing);
            application.Quit(ref missing, ref missing, ref missing);
            return content;
        }
        public string pdf()
        {
            PDDocument pdffile = PDDocument.load(_path);
            try
            {
                PDFTextStripper stripper = new PDFTextStripper();
                return stripper.getText(pdffile);
            }
            finally
            {
                // Runs even when text extraction throws, so the loaded PDF is always closed.
                pdffile.close();
            }
        }
    }
}
