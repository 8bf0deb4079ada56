using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// One element of a DPSerializer tree. Named values are the element's attributes; sub nodes
    /// are its child elements. An object node is named after the object's type, in the XML
    /// namespace of its CLR namespace, and carries the object's ObjectID.
    /// </summary>
    public class DPSerializerNode : IDisposable
    {
        private DPSerializer _serializer;
        private XElement _currentElement;
        private List<DPSerializerNode> _subSerializerNodes = new List<DPSerializerNode>();

        public DPSerializerNode(DPSerializer serializer, string nodeName)
            : this(serializer, new XElement(nodeName))
        {
        }

        /// <summary>
        /// Wraps an element read from a file, with a sub node for each child element.
        /// </summary>
        public DPSerializerNode(DPSerializer serializer, XElement element)
        {
            _serializer = serializer;
            _currentElement = element;
            foreach (XElement child in element.Elements())
            {
                _subSerializerNodes.Add(new DPSerializerNode(serializer, child));
            }
        }

        public XElement CurrentElement
        {
            get { return _currentElement; }
        }

        public string NodeName
        {
            get { return _currentElement.Name.LocalName; }
        }

        public List<DPSerializerNode> SubSerializerNodes
        {
            get { return _subSerializerNodes; }
        }

        /// <summary>
        /// The element stays in the tree after the node is disposed; a node holds nothing to
        /// release.
        /// </summary>
        public void Dispose()
        {
        }

        public DPSerializerNode CreateSubSerializeNode(string nodeName)
        {
            return AddSubNode(new XElement(nodeName));
        }

        private DPSerializerNode AddSubNode(XElement element)
        {
            DPSerializerNode node = new DPSerializerNode(_serializer, element);
            _currentElement.Add(element);
            _subSerializerNodes.Add(node);
            return node;
        }

        #region Named values
        public void SaveData_String(string name, string value)
        {
            _currentElement.SetAttributeValue(name, value);
        }

        public void SaveData_Int(string name, int value)
        {
            SaveData_String(name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A value equal to its default is not written; loading with that default gives it back.
        /// </summary>
        public void SaveData_Int(string name, int value, int defaultValue)
        {
            SaveData_String(name, (value == defaultValue) ? null : value.ToString(CultureInfo.InvariantCulture));
        }

        public void SaveData_Boolean(string name, bool value)
        {
            SaveData_String(name, value.ToString());
        }

        public void SaveData_Boolean(string name, bool value, bool defaultValue)
        {
            SaveData_String(name, (value == defaultValue) ? null : value.ToString());
        }

        public void SaveData_Double(string name, double value, double defaultValue)
        {
            SaveData_String(name, (value == defaultValue) ? null : value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Null when the value was not written.
        /// </summary>
        public string LoadData_String(string name)
        {
            XAttribute attr = _currentElement.Attribute(name);
            return (attr == null) ? null : attr.Value;
        }

        public int LoadData_Int(string name)
        {
            return LoadData_Int(name, 0);
        }

        public int LoadData_Int(string name, int defaultValue)
        {
            string value = LoadData_String(name);
            return (value == null) ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public bool LoadData_Boolean(string name, bool defaultValue)
        {
            string value = LoadData_String(name);
            return (value == null) ? defaultValue : bool.Parse(value);
        }

        public double LoadData_Double(string name, double defaultValue)
        {
            string value = LoadData_String(name);
            return (value == null) ? defaultValue : double.Parse(value, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Objects
        /// <summary>
        /// Writes obj as a sub node named after its type. An ISerializableObject writes its own
        /// state; of other objects only the type is kept.
        /// </summary>
        public DPSerializerNode Save(object obj)
        {
            Type type = obj.GetType();
            XNamespace ns = _serializer.AddNamespace(type.Namespace);
            DPSerializerNode node = AddSubNode(new XElement(ns + type.Name));
            ISerializableObject serializable = obj as ISerializableObject;
            if (serializable != null)
            {
                node.SaveData_String("ObjectID", serializable.ObjectID);
                serializable.Save(node);
            }
            return node;
        }

        /// <summary>
        /// Creates the object this node was saved from, by the type its name gives, and lets it
        /// read its state. Null when no loaded assembly holds the type.
        /// </summary>
        public object Load()
        {
            string typeName = _currentElement.Name.NamespaceName + "." + NodeName;
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(p => p.GetType(typeName)).FirstOrDefault(p => p != null);
            if (type == null)
            {
                return null;
            }
            object obj = Activator.CreateInstance(type);
            ISerializableObject serializable = obj as ISerializableObject;
            if (serializable != null)
            {
                serializable.ObjectID = LoadData_String("ObjectID");
                serializable.Load(this);
            }
            return obj;
        }

        /// <summary>
        /// Stores obj once among the global objects and keeps only its ObjectID under name, so
        /// every reference to one object loads into one object. An object without an ID gets one.
        /// </summary>
        public void SaveObjectReference(string name, ISerializableObject obj)
        {
            if (obj == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(obj.ObjectID))
            {
                obj.ObjectID = Guid.NewGuid().ToString();
            }
            if (FindGlobalObjectNode(obj.ObjectID) == null)
            {
                _serializer.GlobalObjectNode.Save(obj);
            }
            SaveData_String(name, obj.ObjectID);
        }

        /// <summary>
        /// Loads the global object that name refers to into obj. Nothing changes when the
        /// reference or the object is missing.
        /// </summary>
        public void LoadObjectReference(string name, ISerializableObject obj)
        {
            DPSerializerNode node = FindGlobalObjectNode(LoadData_String(name));
            if (node != null)
            {
                obj.ObjectID = node.LoadData_String("ObjectID");
                obj.Load(node);
            }
        }

        private DPSerializerNode FindGlobalObjectNode(string objectID)
        {
            if (objectID == null || _serializer.GlobalObjectNode == null)
            {
                return null;
            }
            return _serializer.GlobalObjectNode.SubSerializerNodes.Find(p => p.LoadData_String("ObjectID") == objectID);
        }
        #endregion

        /// <summary>
        /// Marks this node and every node under it with the mirror modes; a mode equal to the
        /// default is not written.
        /// </summary>
        public void Mirror(LabelMirrorModes labelMirrorMode, CADMirrorModes cadMirrorMode)
        {
            SaveData_Int("LabelMirrorMode", (int)labelMirrorMode, 0);
            SaveData_Int("CADMirrorMode", (int)cadMirrorMode, 0);
            foreach (DPSerializerNode node in _subSerializerNodes)
            {
                node.Mirror(labelMirrorMode, cadMirrorMode);
            }
        }
    }
}
