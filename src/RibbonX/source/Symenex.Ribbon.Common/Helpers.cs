/*
 * Reflection and XML helpers for hosting controls by name. They find element nodes in a
 * configuration tree, create an object from assembly and type names, and tell whether it is a
 * Windows Forms or WPF user control. They also set a property or call a method chosen by name and
 * type-name strings. A missing assembly, type, property or method ends in null or no action rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace Symenex.Ribbon.Common
{
    public static class Helpers
    {
        public enum ControlType
        {
            WindowsForms,
            Wpf,
            Unknown
        }

        /// <summary>
        /// Walks descendants depth-first in pre-order but never checks parentNode itself. Recursion
        /// continues below a match, so nested same-name elements are all returned in document
        /// order.
        /// </summary>
        public static List<XmlNode> GetNodes(XmlNode parentNode, string name)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            foreach (XmlNode childNode in parentNode.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element && childNode.Name == name)
                {
                    nodes.Add(childNode);
                }
                nodes.AddRange(GetNodes(childNode, name));
            }
            return nodes;
        }

        public static object LoadType(AppDomain domain, string assemblyName, string typeName)
        {
            // Any failure, such as an unknown assembly or type name, yields null instead of
            // throwing.
            try
            {
                return domain.CreateInstanceAndUnwrap(assemblyName, typeName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static ControlType CheckControlType(object obj)
        {
            // Walks the base-type chain and compares full names as strings, so neither UI library
            // has to be referenced. The nearest match up the chain wins.
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                if (type.FullName == "System.Windows.Forms.UserControl")
                {
                    return ControlType.WindowsForms;
                }
                if (type.FullName == "System.Windows.Controls.UserControl")
                {
                    return ControlType.Wpf;
                }
            }
            return ControlType.Unknown;
        }

        public static void SetObjectProperty(object obj, string propertyName, string typeName, object value)
        {
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            // Type names use Type.ToString form, e.g.
            // System.Collections.Generic.SortedList`2[System.String,System.Object]. A missing
            // property, a missing public setter or a type mismatch leaves the object unchanged.
            if (property != null && property.GetSetMethod() != null && property.PropertyType.ToString() == typeName)
            {
                property.SetValue(obj, value, null);
            }
        }

        public static void RunMethod(object obj, string methodName, string[] parameterTypeNames, object[] arguments)
        {
            // Only public methods are searched. The first one whose name and parameter type
            // strings match in order is invoked, and if none matches, nothing runs.
            foreach (MethodInfo method in obj.GetType().GetMethods())
            {
                ParameterInfo[] parameters = method.GetParameters();
                bool matches = method.Name == methodName && parameters.Length == parameterTypeNames.Length;
                for (int i = 0; matches && i < parameters.Length; i++)
                {
                    matches = parameters[i].ParameterType.ToString() == parameterTypeNames[i];
                }
                if (matches)
                {
                    method.Invoke(obj, arguments);
                    return;
                }
            }
        }
    }
}
