/*
 * Picks and hosts a pane for the selected ribbon tab, using an XML configuration. On Load it looks
 * for a "Control" node whose ID equals TabSelectedID. If one is found, it creates the named type
 * by reflection, gives it the SharedId and shared object list, and docks it either directly
 * (Windows Forms) or inside an ElementHost (WPF). If no node matches, it hosts a BasePain and
 * hands it Word, the active document and the "Pane" nodes. XmlDocumentData, ApplicationWord,
 * TabSelectedID and SharedObjects are read only in the Load handler, so they must be set before
 * the control loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Office.Interop.Word;
using Symenex.Ribbon.Common;
using Symenex.SDS.Wpf.Pane;
using Application = Microsoft.Office.Interop.Word.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using Listbox = System.Windows.Controls.ListBox;
using UserControl = System.Windows.Forms.UserControl;
using WpfControl = System.Windows.Controls.UserControl;

namespace Symenex.Ribbon
{
    public class SDSMainPanel : UserControl
    {
        #region Private Variables

        private Application _applicationWord;
        private _Document _document;

        private XmlDocument _xmlDocumentData;
        private BasePain _basePane;
        private WpfControl _wpfControl;
        private UserControl _formsControl;

        private string _stringTabSelectedID = string.Empty;

        private SortedList<string, object> _sharedObjects;

        /// <summary>
        /// Holds messages sent before a WPF control exists. They are delivered only if Load creates
        /// a WPF pane; a Windows Forms or base pane never receives them.
        /// </summary>
        private readonly List<string> _pendingMessages = new List<string>();

        #endregion

        #region Properties

        public SortedList<string, object> SharedObjects
        {
            set
            {
                _sharedObjects = value;
            }
            get { return _sharedObjects; }
        }

        /// <summary>
        /// Sets the hosted WPF control's "Message" property by reflection, or queues the text if no
        /// WPF control exists yet.
        /// </summary>
        public void SendMessage(string message)
        {
            if (_wpfControl != null)
            {
                Helpers.SetObjectProperty(_wpfControl, "Message", "System.String", message);
            }
            else
            {
                _pendingMessages.Add(message);
            }
        }

        /// <summary>
        /// Unlike SendMessage, this call is not queued and does nothing when no WPF control is
        /// hosted.
        /// </summary>
        public void ForceLiveLinkOn()
        {
            if (_wpfControl != null)
            {
                Helpers.RunMethod(_wpfControl, "ForceLiveLinkOn", new string[0], new object[0]);
            }
        }

        /// <summary>
        /// Calls a parameterless method, by name, on the hosted WPF control through reflection.
        /// Before load, or with a non-WPF pane, the call does nothing.
        /// </summary>
        public void Execute(string methodName)
        {
            if (_wpfControl != null)
            {
                Helpers.RunMethod(_wpfControl, methodName, new string[0], new object[0]);
            }
        }

        public XmlDocument XmlDocumentData
        {
            set { _xmlDocumentData = value; }
        }

        public Application ApplicationWord
        {
            set
            {
                _applicationWord = value;
                // The document is taken when this property is assigned, not at Load, so it is
                // whichever document was active at that moment.
                _document = _applicationWord.ActiveDocument;
            }
        }


        public string TabSelectedID
        {
            set { _stringTabSelectedID = value; }
            get { return _stringTabSelectedID; }
        }

        #endregion

        #region Constructor / Destructor

        public SDSMainPanel()
        {
            // Makes the UI culture match the thread's current culture before the components are
            // built.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            InitializeComponent();
        }

        /// <summary>
        /// Clears the held references and disposes each child control before the base disposal,
        /// whatever the disposing flag is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _document = null;
            _applicationWord = null;
            _wpfControl = null;
            _sharedObjects = null;

            foreach (Control cnt in Controls)
            {
                cnt.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Stuff

        #region Designer generated code

        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = SystemColors.Window;
            Name = "SDSMainPanel";
            Size = new Size(360, 504);
            Load += SDSMainPanel_Load;
            ResumeLayout(false);
        }

        #endregion

        private void SDSMainPanel_Load(object sender, EventArgs e)
        {
            XmlNode currentPanelNode = null;

            // Without XML the list is empty, so no node can match and the base pane path is taken.
            List<XmlNode> nodes = _xmlDocumentData != null
                ? Helpers.GetNodes(_xmlDocumentData.DocumentElement, "Control")
                : new List<XmlNode>();

            for (int i = 0; i < nodes.Count; i++)
            {
                XmlAttribute idAttr = nodes[i].Attributes["ID"];
                // The comparison is ordinal and case-sensitive, and the first matching node wins.
                if (idAttr != null && string.CompareOrdinal(idAttr.Value, _stringTabSelectedID) == 0)
                {
                    currentPanelNode = nodes[i];
                    break;
                }
            }

            if (currentPanelNode != null)
            {
                XmlAttribute assemblyAttr = currentPanelNode.Attributes["Assembly"];
                XmlAttribute typeAttr = currentPanelNode.Attributes["Type"];
                XmlAttribute shareId = currentPanelNode.Attributes["SharedId"];
                XmlAttribute captionAttr = currentPanelNode.Attributes["Caption"];

                // If Assembly or Type is missing, the load fails, or the type is neither kind of
                // control, the panel stays empty. The base pane fallback runs only when no node
                // matched.
                if (assemblyAttr != null && typeAttr != null )
                {

                    var obj = Helpers.LoadType(AppDomain.CurrentDomain, assemblyAttr.Value, typeAttr.Value);

                    if (obj != null)
                    {
                        Helpers.ControlType controlType = Helpers.CheckControlType(obj);

                        if (shareId != null)
                        {
                            Helpers.SetObjectProperty(obj, "SharedId", "System.String", shareId.Value);
                        }

                        // The shared list is passed even when it is null.
                        Helpers.SetObjectProperty(obj, "SharedObjects", "System.Collections.Generic.SortedList`2[System.String,System.Object]", _sharedObjects);

                        if (controlType == Helpers.ControlType.WindowsForms)
                        {
                            _formsControl = (UserControl)obj;
                            Controls.Add(_formsControl);
                            return;
                        }

                        if (controlType == Helpers.ControlType.Wpf)
                        {

                            var host = new ElementHost { Dock = DockStyle.Fill };

                            _wpfControl = (WpfControl)obj;

                            // Replays the queued messages in the order they were sent, then
                            // empties the queue.
                            foreach (string message in _pendingMessages)
                            {
                                Helpers.SetObjectProperty(_wpfControl, "Message", "System.String", message);
                            }

                            _pendingMessages.Clear();

                            // The shared object stored under this SharedId receives the WPF
                            // control's Dispatcher through its "Dispatcher" property.
                            if (shareId != null && _sharedObjects != null && _sharedObjects.ContainsKey(shareId.Value))
                            {
                                Helpers.SetObjectProperty(SharedObjects[shareId.Value], "Dispatcher", "System.Windows.Threading.Dispatcher", _wpfControl.Dispatcher);
                            }

                            host.Child = _wpfControl;

                            Controls.Add(host);
                            return;
                        }
                    }
                }
            }
                else
                {
                    ElementHost host = new ElementHost {Dock = DockStyle.Fill};
                    // Fallback when no Control node matches the selected tab: a BasePain that
                    // knows the tab ID.
                    _basePane = new BasePain {TabSelectedID = _stringTabSelectedID};
                    host.Child = _basePane;
                    Controls.Add(host);

                    _basePane.Word = _applicationWord;
                    _basePane.Document = _document;

                    if (_xmlDocumentData != null)
                    {
                        // Here the shared objects are passed only when the list is non-empty,
                        // unlike the loaded-control path.
                        if (_sharedObjects != null && _sharedObjects.Count > 0)
                        {
                            Helpers.SetObjectProperty(_basePane, "SharedObjects", "System.Collections.Generic.SortedList`2[System.String,System.Object]", _sharedObjects);
                        }

                        // The base pane receives the "Pane" nodes only when XML data was supplied.
                        _basePane.ListSdsXmlPaneNodes = Helpers.GetNodes(_xmlDocumentData.DocumentElement, "Pane");
                    }
                }
           
        }

        #endregion
    }
}
