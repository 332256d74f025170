// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word): Word hosts the add-in and isn't here.
// It holds only what the SDS pane calls, and ApplicationClass stands for a running Word with one open document.
namespace Microsoft.Office.Interop.Word
{
    public interface Application
    {
        _Document ActiveDocument { get; }
    }

    public interface _Document
    {
    }

    public class ApplicationClass : Application
    {
        private readonly _Document _activeDocument = new DocumentClass();

        /// <summary>
        /// Always returns a document here; Word throws when none is open.
        /// </summary>
        public _Document ActiveDocument
        {
            get { return _activeDocument; }
        }

        private class DocumentClass : _Document
        {
        }
    }
}
