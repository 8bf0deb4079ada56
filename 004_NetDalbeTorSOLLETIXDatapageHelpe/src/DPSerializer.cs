/*
 * Turns objects into an XML tree and back, using a root DPSerializerNode whose child nodes hold
 * the objects. Saving builds a root element named after the file type, adds GlobalObjects and
 * GlobalResources children and the Version and IsSerializableObject values, then writes each
 * object. SaveToFile or SaveToStream must come after a save, because they write out the tree the
 * save left in the root node. Loading wraps an existing element, restores the file type, version
 * and global nodes, and converts the version-1 namespace layout. LoadObject then turns each
 * remaining child into an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using System.Windows.Controls;
using System.Reflection;
using System.CodeDom;
using Microsoft.CSharp;
using System.Xml;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class DPSerializer
    {
        /// <summary>
        /// Starts at the current format version, 3; Load overwrites it with the value stored in the
        /// file.
        /// </summary>
        private int _version = g_CurrentVersion;
        private DPFileType _fileType = DPFileType.SavedReport;
        private DPSerializeMode _mode = DPSerializeMode.Load;
        /// <summary>
        /// XML namespaces registered on the root element; the position in this list gives the
        /// prefix number, so the first entry is ns1.
        /// </summary>
        private List<XNamespace> _namespaces = new List<XNamespace>();
        public static int g_CurrentVersion = 3;
        static DPSerializer()
        {
            // Full names of the assemblies already in the domain; used so no assembly name is
            // loaded twice.
            List<string> strAssemblies = AppDomain.CurrentDomain.GetAssemblies().Select(p => p.FullName).ToList();

            // GetAssemblies returns an array taken once, when the loop starts, so assemblies
            // loaded inside the loop are not walked for their own references: only one level of
            // references is followed.
            foreach (Assembly one in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (AssemblyName assemblyName in one.GetReferencedAssemblies())
                {
                    try
                    {
                        if (strAssemblies.IndexOf(assemblyName.FullName) == -1)
                        {
                            AppDomain.CurrentDomain.Load(assemblyName);
                            strAssemblies.Add(assemblyName.FullName);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A reference that fails to load goes to the handler, and the loop then
                        // moves on to the next reference.
                        ExceptionHandler.ThrowException(ex);
                    }
                }
            }
        }
        public int Version
        {
            get { return _version; }
        }
        public DPFileType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }
        public DPSerializeMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        public DPSerializerNode RootNode
        {
            get { return _rootNode; }
        }

        public DPSerializerNode GlobalObjectNode
        {
            get { return _globalObjectNode; }
        }
        public DPSerializerNode GlobalResourceNode
        {
            get { return _globalResourceNode; }
        }
        public object ExtraData
        {
            get { return _extraData; }
            set { _extraData = value; }
        }
        public List<XNamespace> Namespaces
        {
            get { return _namespaces; }
        }
        /// <summary>
        /// Builds the tree and then writes it; returns false as soon as either step fails, so no
        /// file is written after a failed build.
        /// </summary>
        public bool Save(string xmlFile, object[] objects)
        {
            if (!Save(objects))
            {
                return false;
            }
            if (!SaveToFile(xmlFile))
            {
                return false;
            }
            return true;
        }
        public bool Save(object[] objects)
        {
            try
            {
                _mode = DPSerializeMode.Save;
                // The root element takes the enum name of the file type, so the default gives a
                // root named SavedReport.
                using (_rootNode = new DPSerializerNode(this, _fileType.ToString()))
                {
                    SaveObjects(objects);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return false;
            }
        }

        public bool SaveToFile(string xmlFile)
        {
            bool bRet = false;
            try
            {
                XDocument doc = new XDocument();
                // Uses the element that the last Save or Load left in the root node; calling this
                // before either one leaves _rootNode null and ends in the catch.
                doc.Add(_rootNode.CurrentElement);
                doc.Save(xmlFile);
                bRet = true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }

        public bool SaveToStream(MemoryStream stream)
        {
            bool bRet = false;
            try
            {
                XDocument doc = new XDocument();
                doc.Add(_rootNode.CurrentElement);
                XmlWriterSettings writeSettings = new XmlWriterSettings();
                writeSettings.Indent = true;
                XmlWriter xmlWriter = XmlWriter.Create(stream, writeSettings);
                doc.Save(xmlWriter);
                // Flush pushes the writer's buffered output into the stream, so the caller sees
                // the bytes even though the writer is not disposed here.
                xmlWriter.Flush();
                bRet = true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }
        private void SaveObjects(object[] objects)
        {
            if (_rootNode == null)
            {
                return;
            }
            // The global nodes are created before any object is saved, so the objects' saves can
            // place shared data in them; the using blocks close them after every object has been
            // written.
            using (_globalObjectNode = _rootNode.CreateSubSerializeNode("GlobalObjects"))
            {
                using (_globalResourceNode = _rootNode.CreateSubSerializeNode("GlobalResources"))
                {
                    _rootNode.SaveData_Int("Version", g_CurrentVersion, 0);
                    _rootNode.SaveData_Boolean("IsSerializableObject", _IsISerializableObject, false);
                    foreach (object obj in objects)
                    {
                        try
                        {
                            // Each object is saved inside its own try, so the handler receives
                            // each failure separately.
                            _rootNode.Save(obj);
                        }
                        catch (System.Exception ex)
                        {
                            ExceptionHandler.ThrowException(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Files of version 1 or lower keep namespaces as a Namespace element whose attributes map
        /// a key to a namespace string, and each element that uses one names the key in a Namespace
        /// attribute. Example: with &lt;Namespace a="X.Y"/&gt;, an element &lt;Foo
        /// Namespace="a"/&gt; is renamed to Foo in namespace X.Y, gets the prefix ns1, and loses
        /// the attribute.
        /// </summary>
        private void DealwithLagecyNamespaceFormat()
        {
            if (Version > 1 || Mode != DPSerializeMode.Load)
            {
                return;
            }
            try
            {
                Dictionary<string, string> nsDic = new Dictionary<string, string>();
                XElement namespaceNode = RootNode.CurrentElement.Element("Namespace");
                if (namespaceNode != null)
                {
                    foreach (XAttribute attr in namespaceNode.Attributes())
                    {
                        string strClassName = attr.Value;
                        string strNamespace = attr.Name.LocalName;
                        nsDic.Add(strNamespace, strClassName);
                    }
                    foreach (XNode node in RootNode.CurrentElement.DescendantNodes())
                    {
                        XElement element = node as XElement;
                        if (element != null)
                        {
                            XAttribute nsAttr = element.Attribute("Namespace");
                            if (nsAttr != null)
                            {
                                // A key that is missing from the Namespace element throws here,
                                // and the catch receives the exception.
                                XNamespace ns = AddNamespace(nsDic[nsAttr.Value]);
                                element.Name = ns + element.Name.LocalName;
                                nsAttr.Remove();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }
        public XNamespace GetNamespace(string ns)
        {
            // Compares by namespace string; returns null when it is not registered.
            return _namespaces.Where(p => p.NamespaceName == ns).FirstOrDefault();
        }
        /// <summary>
        /// Returns the existing namespace for a string already registered, so each namespace gets
        /// only one xmlns prefix. Otherwise it appends the namespace and declares it on the root
        /// element as ns followed by the new count: the third distinct namespace becomes ns3.
        /// </summary>
        public XNamespace AddNamespace(string ns)
        {
            try
            {
                XNamespace retNs = GetNamespace(ns);
                if (retNs != null)
                {
                    return retNs;
                }
                retNs = ns;
                _namespaces.Add(retNs);
                string strNs = string.Format("ns{0}", _namespaces.Count);
                // Needs _rootNode to be set, so this only works after Save or Load has created the
                // root.
                _rootNode.CurrentElement.SetAttributeValue(XNamespace.Xmlns + strNs, retNs);
                return retNs;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return null;
            }
        }

        public void ClearNamespace()
        {
            try
            {
                // Walks back from nsN to ns1, mirroring the numbering that AddNamespace hands out,
                // and removes each declaration that is still present before the list is emptied.
                for (int i = _namespaces.Count; i > 0; i--)
                {
                    string strNs = string.Format("ns{0}", i);
                    XAttribute attr = _rootNode.CurrentElement.Attribute(XNamespace.Xmlns + strNs);
                    if (attr != null)
                    {
                        attr.Remove();
                    }
                }
                _namespaces.Clear();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        private static XDocument LoadXmlFile(string xmlFile)
        {
            XmlReaderSettings readSettings = new XmlReaderSettings();
            readSettings.DtdProcessing = DtdProcessing.Parse;
            readSettings.XmlResolver = null;
            readSettings.IgnoreWhitespace = true;
            // Whitespace-only text nodes are dropped while reading, so they never appear as nodes
            // in the loaded tree.
            using (XmlReader xmlReader = XmlReader.Create(xmlFile, readSettings))
            {
                return XDocument.Load(xmlReader);
            }
        }
        
        /// <summary>
        /// Wraps the root element and then extracts its objects, through the XElement overload that
        /// takes a list.
        /// </summary>
        public bool Load(string xmlFile, List<object> objects)
        {
            bool bRet = false;
            try
            {
                XDocument doc = LoadXmlFile(xmlFile);
                if (doc.Root == null)
                {
                    bRet = false;
                }
                bRet = Load(doc.Root, objects);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }

        public bool Load(string xmlFile)
        {
            bool bRet = false;
            try
            {
                XDocument doc = LoadXmlFile(xmlFile);
                if (doc.Root == null)
                {
                    bRet = false;
                }
                bRet = Load(doc.Root);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Reads the stream from its current position; the reader is not disposed here, so the
        /// stream stays open for the caller.
        /// </summary>
        public bool Load(Stream stream)
        {
            bool bRet = false;
            try
            {
                XmlReader xmlReader = XmlReader.Create(stream);
                XDocument doc = XDocument.Load(xmlReader);
                if (doc.Root == null)
                {
                    bRet = false;
                }
                bRet = Load(doc.Root);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }
        public bool Load(XElement xmlElement, List<object> objects)
        {
            bool bRet = false;
            try
            {
                if (!Load(xmlElement))
                {
                    return false;
                }
                if (!LoadObject(objects))
                {
                    return false;
                }
                bRet = true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Needs a prior Load, since it walks the children of _rootNode. The four reserved child
        /// names hold shared or legacy data, not objects, so they are skipped. A child whose Load
        /// returns null is left out, so the list can be shorter than the number of children.
        /// </summary>
        public bool LoadObject(List<object> objects)
        {
            bool bRet = false;
            try
            {
                foreach (DPSerializerNode one in _rootNode.SubSerializerNodes)
                {
                    if (one.NodeName == "GlobalObjects")
                    {
                        continue;
                    }
                    if (one.NodeName == "GlobalResources")
                    {
                        continue;
                    }
                    if (one.NodeName == "Namespace")
                    {
                        continue;
                    }
                    if (one.NodeName == "Assembly")
                    {
                        continue;
                    }
                    object obj = one.Load();
                    if (obj != null)
                    {
                        objects.Add(obj);
                    }
                }
                bRet = true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Gives only the first object; any further ones are discarded, and null is returned when
        /// loading fails or finds no objects.
        /// </summary>
        public object LoadSingleObject()
        {
            List<object> objects = new List<object>();
            if (!LoadObject(objects))
            {
                return null;
            }
            if (objects.Count <= 0)
            {
                return null;
            }
            return objects[0];
        }

        public bool Load(XElement xmlElement)
        {
            bool bRet = false;
            try
            {
                // Sets the mode before anything else, so that namespace handling and node loading
                // see the load state.
                _mode = DPSerializeMode.Load;
                if (xmlElement == null)
                {
                    bRet = false;
                }
                _rootNode = new DPSerializerNode(this, xmlElement);
                // The root element's name is parsed as a DPFileType member, so <SavedReport> gives
                // DPFileType.SavedReport. A name that is not a member makes the converter fail,
                // which lands in the catch.
                _fileType = (DPFileType)TypeDescriptor.GetConverter(typeof(DPFileType)).ConvertFromInvariantString(_rootNode.NodeName);

                _globalObjectNode = _rootNode.SubSerializerNodes.Find(p => p.NodeName == "GlobalObjects");
                _globalResourceNode = _rootNode.SubSerializerNodes.Find(p => p.NodeName == "GlobalResources");

                // The version held by the serializer is passed along with the key, and the value
                // read replaces it.
                _version = _rootNode.LoadData_Int("Version", _version);
                _IsISerializableObject = _rootNode.LoadData_Boolean("IsSerializableObject", _IsISerializableObject);

                // Legacy conversion has to run after the version is known, and before any object
                // is loaded from the renamed elements.
                if (Version <= 1)
                {
                    DealwithLagecyNamespaceFormat();
                }
                bRet = true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }


        public bool Mirror(LabelMirrorModes labelMirrorMode, CADMirrorModes cadMirrorMode)
        {
            bool bRet = false;
            try
            {
                // Mirroring is refused for files older than version 3, and false is returned
                // without touching the tree.
                if (Version < 3)
                {
                    ExceptionHandler.ThrowException("Only the file with version (3 or bigger) can be mirrored.");
                    bRet = false;
                    return bRet;
                }
                RootNode.Mirror(labelMirrorMode, cadMirrorMode);
                bRet = true;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                bRet = false;
            }
            return bRet;
        }

        //static
        public static XElement SaveSingleObject(object obj)
        {
            // A fresh serializer, so the default SavedReport file type names the root element.
            DPSerializer serializer = new DPSerializer();
            serializer.Save(new object[] { obj });
            XElement xmlElement = serializer.RootNode.CurrentElement;
            return xmlElement;
        }

        public static object LoadSingleObject(XElement xmlElement)
        {
            List<object> objects = new List<object>();
            DPSerializer serializer = new DPSerializer();
            if (!serializer.Load(xmlElement, objects))
            {
                return null;
            }
            if (objects.Count <= 0)
            {
                return null;
            }
            return objects[0];
        }

        public static object LoadSingleObject(string xmlFile)
        {
            List<object> objects = new List<object>();
            DPSerializer serializer = new DPSerializer();
            if (!serializer.Load(xmlFile, objects))
            {
                return null;
            }
            if (objects.Count <= 0)
            {
                return null;
            }
            return objects[0];
        }

        public static object LoadSingleObject(Stream stream)
        {
            // Unlike the instance Load(Stream), there is no try here, so read and parse errors
            // reach the caller directly.
            XmlReader xmlReader = XmlReader.Create(stream);
            XDocument doc = XDocument.Load(xmlReader);
            if (doc.Root == null)
            {
                return null;
            }
            return DPSerializer.LoadSingleObject(doc.Root);
        }
        /// <summary>
        /// Copies by saving the object to XML and loading it back, so only what the node save and
        /// load carry over reaches the copy.
        /// </summary>
        public static object CloneObject(object obj)
        {
            XElement xmlElement = DPSerializer.SaveSingleObject(obj);
            return LoadSingleObject(xmlElement);
        }

        /// <summary>
        /// Extra data held for callers; nothing in this class reads it.
        /// </summary>
        private object _extraData = null;
        /// <summary>
        /// Stored on save and restored on load; nothing in this class changes it.
        /// </summary>
        private bool _IsISerializableObject = false;
        private DPSerializerNode _rootNode = null;
        private DPSerializerNode _globalObjectNode = null;
        private DPSerializerNode _globalResourceNode = null;
    }
}
