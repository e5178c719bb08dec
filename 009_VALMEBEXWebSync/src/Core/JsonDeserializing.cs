using System.Collections.Generic;

namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// An "empty" delegate callback signature (delegate method that takes no arguments and returns nothing).
    /// </summary>
    public delegate void EmptyCallback();

    /// <summary>
    /// A "single" delegate callback signature (delegate method that takes a single argument and returns nothing).
    /// </summary>
    /// <typeparam name="T">The type of the only argument to the callback method.</typeparam>
    /// <param name="args">The value of the only argument to the callback method.</param>
    public delegate void SingleCallback<T>(T args);

    /// <summary>
    /// A "double" delegate callback signature (delegate method that takes two arguments and returns nothing).
    /// </summary>
    /// <typeparam name="TSource">The first argument type.</typeparam>
    /// <typeparam name="TArgs">The second argument type.</typeparam>
    /// <param name="source">The value of the first argument to the callback method.</param>
    /// <param name="args">The value of the second argument to the callback method.</param>
    public delegate void DoubleCallback<TSource, TArgs>(TSource source, TArgs args);

    /// <summary>
    /// Represents a callback delegate to deserialize zero, one, or many new <typeparamref name="T"/> objects from the given JSON.
    /// </summary>
    /// <typeparam name="T">The type of target object being deserialized.</typeparam>
    /// <param name="targets">The target values to deseralize (or set) from the JSON.</param>
    /// <param name="json">T.he JSON to populate the target from.</param>
    /// <remarks>
    /// The callback method creates a new <typeparamref name="T"/> object for each zero, one, or many object(s) represented by the JSON and adds them to the targets list (by calling Add with each new item). Because WebSync does not depend on names in JSON it doesn't have to know what type of object to create. When it is deserializing WebSync will call the given callback method and WebSync logic will be defined by what, if anything, the client implements.
    /// </remarks>
    public delegate void DeserializeObjectCallback<T>(List<T> targets,
                                                      string json);

    /// <summary>
    /// Represents a callback delegate to deserialize a property value from the given JSON.
    /// </summary>
    /// <typeparam name="T">The type of target object being deserialized.</typeparam>
    /// <param name="target">The target value whose propety will be deseralized (or set) from the JSON.</param>
    /// <param name="nameJson">The JSON property name to deserialize.</param>
    /// <param name="valueJson">The JSON property value to deserialize.</param>
    /// <remarks>
    /// The callback method deserializes a property, identified by the given JSON name, from the given JSON and set the value to the target <typeparamref name="T"/> object. Because WebSync does not depend on names in JSON it has to have the JSON client callback back into the WebSync logic to deserialize the property name. When it is deserializing WebSync will defer to the callback method to set any custom properties besides Channel, Data, Error, Successful, Args, and Advice (everything else is handled implicitly). The client doesn't have to implement any logic at all unless it has custom JSON that needs deserialized.
    /// </remarks>
    public delegate void DeserializePropertyCallback<T>(T target,
                                                        string nameJson,
                                                        string valueJson);
}
