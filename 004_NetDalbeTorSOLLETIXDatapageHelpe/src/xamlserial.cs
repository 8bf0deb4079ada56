/*
 * Saves objects and strings to files, reads a file back as text or as parsed XAML, and builds
 * fixed documents from Canvas pages. Each Canvas is placed on a sized, laid-out FixedPage, wrapped
 * in a PageContent, gathered into a FixedDocument, referenced by a DocumentReference and added to
 * a FixedDocumentSequence. CreatePageContent builds single pages that the PageContent overload
 * accepts, while the FrameworkElement overload builds its pages through CreateFixedDocument.
 */
using System;
using System.Security;
using System.IO;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Xml;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class xamlserial
    {
        public void SaveObjToFile(string filename, object SaveObj)
        {
            DPSerializer dpSerializer = new DPSerializer()
            { 
                FileType = DPFileType.SavedReport
            };
            // Save receives a one-element array holding the object, after the serializer's
            // FileType is set to SavedReport.
            object[] DPs = new object[1] {SaveObj};
            dpSerializer.Save(filename, DPs);
        }

        public void SaveStrToFile(string xamlFilename, string str)
        {
            // The old file is removed because the writer below opens in append mode; without the
            // delete, str would be added after the previous contents. Errors from the delete
            // itself are not caught here.
            if (File.Exists(xamlFilename))
            {
                File.Delete(xamlFilename);
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(xamlFilename, true))
                {
                    sw.Write(str);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.ThrowException(e);
            }        
        }

        public Animatable LoadSolidXaml(string xamlFilename)
        {
            Animatable animatable = null;
            if (File.Exists(xamlFilename))
            {
                // A missing file or a null result from GetStrFromFile leaves the result null.
                string str = GetStrFromFile(xamlFilename);
                if (null != str)
                {
                    // XamlReader parses the text; if the root object is not an Animatable, the
                    // cast throws InvalidCastException.
                    animatable = (Animatable)System.Windows.Markup.XamlReader.Load(XmlReader.Create(new StringReader(str)));
                }
            }

            return animatable;
        }

        public string GetStrFromFile(string xamlFilename)
        {
            // This stays null if reading throws and ExceptionHandler.ThrowException returns, and
            // LoadSolidXaml checks for that null.
            string str = null;

            try
            {
                using (StreamReader streamReader= File.OpenText(xamlFilename))
                {
                    str = streamReader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.ThrowException(e);
            }          

            return str;
        }


        /// <summary>
        /// Create FixedDocumentSequence from multi FrameworkElement(Canvas)
        /// </summary>
        public static FixedDocumentSequence CreateFixedDocumentSequencefromUi(List<FrameworkElement> element)
        {
            FixedDocumentSequence fixedSequence = new FixedDocumentSequence();
            FixedDocument fixDocument = new FixedDocument();
            DocumentReference docRef = new DocumentReference();
            //make fixdoument from all the pages
            fixDocument = CreateFixedDocument(element);
            // SetDocument runs between BeginInit and EndInit, so the reference is set up with the
            // in-memory FixedDocument. For an empty list, CreateFixedDocument returns null, and
            // that null is what the reference receives.
            docRef.BeginInit();
            docRef.SetDocument(fixDocument);
            docRef.EndInit();
            ((IAddChild)fixedSequence).AddChild(docRef);
            return fixedSequence;
        }

        /// <summary>
        /// Create FixedDocumentSequence from multi pageContents
        /// </summary>
        public static FixedDocumentSequence CreateFixedDocumentSequencefromUi(List<PageContent> pageContents)
        {
            // Pages are added in list order, which becomes the page order of the document.
            FixedDocumentSequence fixedSequence = new FixedDocumentSequence();
            FixedDocument fixDocument = new FixedDocument();
            DocumentReference docRef = new DocumentReference();
            //add each pageContent on the fixdoument 
            foreach (PageContent page in pageContents)
            {

                ((IAddChild)fixDocument).AddChild(page);


            }
            docRef.BeginInit();
            docRef.SetDocument(fixDocument);
            docRef.EndInit();
            ((IAddChild)fixedSequence).AddChild(docRef);
            return fixedSequence;
        }

        /// <summary>
        /// Create FixedDocument from multi FrameworkElement(Canvas)
        /// </summary>
        private static FixedDocument CreateFixedDocument(List<FrameworkElement> DocumentPages)
        {
            // An empty list gives null instead of an empty document.
            if (DocumentPages.Count == 0)
            {
                return null;
            }

            FixedDocument fixDocument = new FixedDocument();
            //make fixed document from each representCanvasFinal
            foreach (FrameworkElement element in DocumentPages)
            {
                PageContent pagecontent = new PageContent();
                FixedPage fixedpage = new FixedPage();
                //set up the page
                Canvas PageElement = element as Canvas;
                // Elements that are not a Canvas are skipped, so the document can have fewer pages
                // than the list has elements.
                if (null != PageElement)
                {
                    SetUpPage(fixedpage, PageElement);
                    pagecontent.BeginInit();
                    ((IAddChild)pagecontent).AddChild(fixedpage);
                    pagecontent.EndInit();
                    ((IAddChild)fixDocument).AddChild(pagecontent);
                }               
            }

            return fixDocument;
        }

        /// <summary>
        /// Set up the page
        /// </summary>
        private static void SetUpPage(FixedPage fixedPage, Canvas PageElement)
        {
            //set up the page
            FixedPage.SetLeft(PageElement, 0);
            FixedPage.SetTop(PageElement, 0);
            // The canvas was just pinned to the page's top-left corner. The page takes the
            // canvas's explicit Width and Height, so these must be set, because an unset size is
            // NaN.
            double width = PageElement.Width;
            double height = PageElement.Height;
            fixedPage.Width = width;  
            fixedPage.Height = height;
            //load the elements on the page
            fixedPage.Children.Add(PageElement);
            Size documentSize = new Size(width, height);
            // Measure, Arrange and UpdateLayout run layout now at the page size, because the new
            // page is not in a shown visual tree that would lay it out.
            fixedPage.Measure(documentSize);
            Rect documentRect = new Rect(new Point(), documentSize);
            fixedPage.Arrange(documentRect);
            fixedPage.UpdateLayout();
        }

        public static PageContent CreatePageContent(FrameworkElement element)
        {
            PageContent pageContent = new PageContent();
            FixedPage fixedpage = new FixedPage();

            // Returns null for anything but a Canvas; otherwise it builds one page the same way as
            // the loop in CreateFixedDocument.
            Canvas PageElement = element as Canvas;
            if (null == PageElement)
            {
                return null;
            }

            SetUpPage(fixedpage, PageElement);
            pageContent.BeginInit();
            ((IAddChild)pageContent).AddChild(fixedpage);
            pageContent.EndInit();
            return pageContent;
        }
    }
}
