// Stand-in for WIA.Properties and Property (Windows Image Acquisition): properties found by name or
// by property ID (a number, or its text).
using System.Globalization;
using System.Runtime.InteropServices;

namespace WIA;

public class Properties(IReadOnlyList<Property> items) : IEnumerable<Property>
{
    public int Count => items.Count;

    /// <summary>Fails with WIA_ERROR_PROPERTY_NOT_FOUND-like COMException for an unknown property.</summary>
    public Property this[object index]
        => Find(index) ?? throw new COMException($"Exception from HRESULT: 0x80070490 (property {index} not found)", unchecked((int)0x80070490));

    public bool Exists(object index) => Find(index) is not null;

    private Property? Find(object index)
        => index switch
        {
            int id => items.FirstOrDefault(x => x.PropertyID == id),
            string text when int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var id) => items.FirstOrDefault(x => x.PropertyID == id),
            string name => items.FirstOrDefault(x => x.Name == name),
            _ => null,
        };

    public IEnumerator<Property> GetEnumerator() => items.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Property(int propertyId, string name, object value, bool isReadOnly)
{
    private object _value = value;

    public int PropertyID { get; } = propertyId;

    public string Name { get; } = name;

    public bool IsReadOnly { get; } = isReadOnly;

    /// <summary>Setting a read-only property fails with E_ACCESSDENIED.</summary>
    public object Value
    {
        get => _value;
        set
        {
            if (IsReadOnly)
                throw new COMException($"Exception from HRESULT: 0x80070005 (property {Name} is read-only)", unchecked((int)0x80070005));
            _value = value;
        }
    }
}

/// <summary>The IDs of the properties these stand-ins hold.</summary>
internal static class WiaProperty
{
    public const int Name = 7;
    public const int HorizontalResolution = 6147;
    public const int VerticalResolution = 6148;
    public const int HorizontalStartPosition = 6149;
    public const int VerticalStartPosition = 6150;
    public const int HorizontalExtent = 6151;
    public const int VerticalExtent = 6152;
}
