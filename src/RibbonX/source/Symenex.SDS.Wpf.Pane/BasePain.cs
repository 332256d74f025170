/*
 * WPF user control that lists pane captions from XML nodes and preselects the pane whose ID
 * matches TabSelectedID. The Word, document and shared-object properties are only stored here.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml;
using Microsoft.Office.Interop.Word;

namespace Symenex.SDS.Wpf.Pane
{
    public class BasePain : UserControl
    {
        private readonly ListBox _listBoxPanes = new ListBox();

        public BasePain()
        {
            Content = _listBoxPanes;
        }

        public string TabSelectedID { get; set; }

        public Application Word { get; set; }

        public _Document Document { get; set; }

        public SortedList<string, object> SharedObjects { get; set; }

        public List<XmlNode> ListSdsXmlPaneNodes
        {
            set
            {
                // Each assignment replaces the whole list, and selection happens only here, so
                // TabSelectedID must be set first. A node without Caption adds an empty entry, and
                // when several IDs match, the last one stays selected.
                _listBoxPanes.Items.Clear();
                foreach (XmlNode paneNode in value)
                {
                    XmlAttribute captionAttr = paneNode.Attributes["Caption"];
                    XmlAttribute idAttr = paneNode.Attributes["ID"];
                    int index = _listBoxPanes.Items.Add(captionAttr != null ? captionAttr.Value : string.Empty);
                    if (idAttr != null && string.CompareOrdinal(idAttr.Value, TabSelectedID) == 0)
                    {
                        _listBoxPanes.SelectedIndex = index;
                    }
                }
            }
        }
    }
}
