/*
 * Surrogates that let .NET serialization write and read Unity's Vector2 and Vector3 as plain float
 * entries. GetObjectData stores each component under its own key, and SetObjectData reads those
 * same keys back.
 */
using System.Runtime.Serialization;
using UnityEngine;

internal sealed class SerializationExtendsVector2 : ISerializationSurrogate
{
    // Method called to serialize a Vector2 object.
    public void GetObjectData(System.Object obj,
                                SerializationInfo info, StreamingContext context)
    {

        Vector2 v2 = (Vector2)obj;
        // The keys V2x and V2y must match the ones read in SetObjectData.
        info.AddValue("V2x", v2.x);
        info.AddValue("V2y", v2.y);
    }

    // Method called to deserialize a Vector2 object.
    public System.Object SetObjectData(System.Object obj,
                                        SerializationInfo info, StreamingContext context,
                                        ISurrogateSelector selector)
    {

        // Vector2 is a struct, so v2 is an unboxed copy. Its fields are set on the copy, which is
        // boxed back into obj and returned; the returned object is the value deserialization
        // receives.
        Vector2 v2 = (Vector2)obj;
        v2.x = (float)info.GetValue("V2x", typeof(float));
        v2.y = (float)info.GetValue("V2y", typeof(float));
        obj = v2;
        return obj;
    }
}

internal sealed class SerializationExtendsVector3 : ISerializationSurrogate
{
    // Method called to serialize a Vector3 object.
    public void GetObjectData(System.Object obj,
                                SerializationInfo info, StreamingContext context)
    {

        Vector3 v3 = (Vector3)obj;
        // The keys V3x, V3y and V3z must match the ones read in SetObjectData below.
        info.AddValue("V3x", v3.x);
        info.AddValue("V3y", v3.y);
        info.AddValue("V3z", v3.z);
    }

    // Method called to deserialize a Vector3 object.
    public System.Object SetObjectData(System.Object obj,
                                        SerializationInfo info, StreamingContext context,
                                        ISurrogateSelector selector)
    {

        Vector3 v3 = (Vector3)obj;
        v3.x = (float)info.GetValue("V3x", typeof(float));
        v3.y = (float)info.GetValue("V3y", typeof(float));
        v3.z = (float)info.GetValue("V3z", typeof(float));
        obj = v3;
        return obj;
    }
}
