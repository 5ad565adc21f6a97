using System.Collections;

namespace WebBrowserApp
{
    /// <summary>
    /// The values CFillForm writes into a directory page, looked up by the data field names of the
    /// page's field mappings.
    /// </summary>
    public interface InterfaceDataValues
    {
        string ValueForName(string Name);
        ArrayList CategoryChoiceForName(string Name);
    }
}
