/*
 * Loads XML from the path in args[0], builds an SDSMainPanel with args[1] as the selected tab ID,
 * an empty shared-object list and a new Word application, then sends it a message and shows it
 * filling a form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Symenex.Ribbon.Example
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            XmlDocument xmlDocumentData = new XmlDocument();
            xmlDocumentData.Load(args[0]);

            SDSMainPanel panel = new SDSMainPanel
            {
                XmlDocumentData = xmlDocumentData,
                TabSelectedID = args[1],
                SharedObjects = new SortedList<string, object>(),
                ApplicationWord = new Microsoft.Office.Interop.Word.ApplicationClass(),
                Dock = DockStyle.Fill
            };
            panel.SendMessage("Hello from the add-in");

            Form taskPane = new Form();
            taskPane.Controls.Add(panel);
            Application.Run(taskPane);
        }
    }
}
