using System.Text;

namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// Represents a callback delegate to serialize zero, one, or many <typeparamref name="T"/> objects to the given JSON.
    /// </summary>
    /// <typeparam name="T">The type of source object being serialized.</typeparam>
    /// <param name="sources">The source objects to serialize to JSON.</param>
    /// <param name="json">The output buffer to write the JSON to.</param>
    /// <remarks>
    /// The callback method creates a JSON object of zero, one, or many objects to represent the given objects collection. Because WebSync does not depend on names in JSON it doesn't have to know what type of object to create. When it is serializing JasonWriter will call the given callback method and WebSync logic will be defined by what, if anything, the client implements.
    /// </remarks>
    public delegate void SerializeObjectsCallback<T>(T[] sources, StringBuilder json);

    /// <summary>
    /// Represents a callback delegate to serialize the properties of a <typeparamref name="T"/> object to the given JSON.
    /// </summary>
    /// <typeparam name="T">The type of source object whose properties are being serialized.</typeparam>
    /// <param name="source">The source object whose properties ill be serialized to JSON.</param>
    /// <param name="json">The output buffer to write the JSON to.</param>
    /// <remarks>
    /// The callback method creates JSON properties to represent the given object. Because WebSync does not depend on names in JSON it has to have the JSON client callback back into the WebSync logic to serialize the object properties. When it is serializing WebSync will defer to the callback method to serialize any custom properties besides Channel, Data, Error, Successful, Args, and Advice (everything else is handled implicitly). The client doesn't have to implement any logic at all unless it has custom JSON that needs serialized.
    /// </remarks>
    public delegate void SerializePropertiesCallback<T>(T source, StringBuilder json);
}
