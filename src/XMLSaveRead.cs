using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Turns save data into an XML string for PlayerPrefs, and back. XmlIgnore fields are left out.
/// </summary>
public static class XMLSaveRead
{
	public static string SerializeObject<T> (T data)
	{
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		using (StringWriter writer = new StringWriter ()) {
			serializer.Serialize (writer, data);
			return writer.ToString ();
		}
	}
	
	public static object DeserealizeObject<T> (string xml)
	{
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		using (StringReader reader = new StringReader (xml)) {
			return serializer.Deserialize (reader);
		}
	}
}
