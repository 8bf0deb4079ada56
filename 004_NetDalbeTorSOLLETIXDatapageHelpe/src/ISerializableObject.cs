namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// An object that writes and reads its own state through DPSerializer. ObjectID names it
    /// when other objects refer to it.
    /// </summary>
    public interface ISerializableObject
    {
        string ObjectID { get; set; }

        void Save(DPSerializerNode serializerNode);

        void Load(DPSerializerNode serializerNode);
    }
}
