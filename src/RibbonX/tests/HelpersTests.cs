/*
 * xUnit tests for Helpers that use HostedControl as a Windows Forms user control created and
 * driven by name. They check lookup of nested nodes, creation from the test assembly with null for
 * unknown names, type-checked property setting, and calling a parameterless method by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Symenex.Ribbon.Common;
using Xunit;

namespace Symenex.Ribbon.Tests
{
    /// <summary>
    /// Its public properties and parameterless method are targets for SetObjectProperty and
    /// RunMethod. LiveLinkCalls counts ForceLiveLinkOn calls, so a test can see whether the method
    /// was invoked.
    /// </summary>
    public class HostedControl : UserControl
    {
        public string SharedId { get; set; }

        public SortedList<string, object> SharedObjects { get; set; }

        public int LiveLinkCalls { get; private set; }

        public void ForceLiveLinkOn()
        {
            LiveLinkCalls++;
        }
    }

    public class HelpersTests
    {
        [Fact]
        public void GetNodesFindsControlAndPaneNodesAtAnyDepth()
        {
            XmlDocument xmlDocumentData = new XmlDocument();
            // The Pane under Group sits one level deeper, so the expected order TabHome then
            // TabReview proves both the recursion and document order.
            xmlDocumentData.LoadXml("<RibbonX><Control ID='TabForms' /><Pane ID='TabHome' /><Group><Pane ID='TabReview' /></Group></RibbonX>");

            List<XmlNode> paneNodes = Helpers.GetNodes(xmlDocumentData.DocumentElement, "Pane");

            Assert.Single(Helpers.GetNodes(xmlDocumentData.DocumentElement, "Control"));
            Assert.Equal(new[] { "TabHome", "TabReview" }, paneNodes.ConvertAll(node => node.Attributes["ID"].Value));
            Assert.Empty(Helpers.GetNodes(xmlDocumentData.DocumentElement, "Missing"));
        }

        [Fact]
        public void LoadTypeCreatesTheNamedControlOrGivesNull()
        {
            // The running test assembly's full name lets CreateInstanceAndUnwrap find
            // HostedControl in the current domain.
            string assemblyName = typeof(HostedControl).Assembly.FullName;

            object obj = Helpers.LoadType(AppDomain.CurrentDomain, assemblyName, typeof(HostedControl).FullName);

            Assert.IsType<HostedControl>(obj);
            Assert.Equal(Helpers.ControlType.WindowsForms, Helpers.CheckControlType(obj));
            Assert.Null(Helpers.LoadType(AppDomain.CurrentDomain, "Symenex.Missing", typeof(HostedControl).FullName));
            Assert.Null(Helpers.LoadType(AppDomain.CurrentDomain, assemblyName, "Symenex.Ribbon.Tests.Missing"));
            Assert.Equal(Helpers.ControlType.Unknown, Helpers.CheckControlType(new object()));
        }

        [Fact]
        public void SetObjectPropertySetsOnlyAPropertyOfTheNamedType()
        {
            HostedControl control = new HostedControl();
            SortedList<string, object> sharedObjects = new SortedList<string, object>();

            Helpers.SetObjectProperty(control, "SharedId", "System.String", "Shared");
            Helpers.SetObjectProperty(control, "SharedObjects", "System.Collections.Generic.SortedList`2[System.String,System.Object]", sharedObjects);
            // This call names the wrong type, and Dispatcher below is no property of a Windows
            // Forms control, so both must leave the object unchanged. The asserts check that
            // SharedId is still Shared.
            Helpers.SetObjectProperty(control, "SharedId", "System.Int32", 1);
            Helpers.SetObjectProperty(control, "Dispatcher", "System.Windows.Threading.Dispatcher", null);

            Assert.Equal("Shared", control.SharedId);
            Assert.Same(sharedObjects, control.SharedObjects);
        }

        [Fact]
        public void RunMethodRunsAPublicMethodByName()
        {
            HostedControl control = new HostedControl();

            Helpers.RunMethod(control, "ForceLiveLinkOn", new string[0], new object[0]);
            // An unknown name matches no method, so the count stays at one.
            Helpers.RunMethod(control, "Missing", new string[0], new object[0]);

            Assert.Equal(1, control.LiveLinkCalls);
        }
    }
}
