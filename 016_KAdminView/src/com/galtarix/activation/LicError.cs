namespace KAdminView.com.galtarix.activation
{
/// <summary>
/// Result of every activation service operation (ActServer); anything but OK is a refusal,
/// explained by the operation's error message.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute (Namespace = "http://galtarix.com/vrs/licensing")]
public enum LicError
{
	OK,
	Refused
}
}
