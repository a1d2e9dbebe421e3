/*
 * Saves and loads a single object as JSON through DataContractJsonSerializer, building a
 * serializer for T on each call. File.Create truncates any existing file before writing.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace LorneZo.Bootstrapper.Services;

public sealed class JsonDataContractFileSerializer
{
    public T? Load<T>(string filePath) where T : class
    {
        var serializer = new DataContractJsonSerializer(typeof(T));
        using FileStream stream = File.OpenRead(filePath);
        // The as cast returns null instead of throwing when the deserialized object is not a T.
        return serializer.ReadObject(stream) as T;
    }

    public void Save<T>(string filePath, T value)
    {
        var serializer = new DataContractJsonSerializer(typeof(T));
        using FileStream stream = File.Create(filePath);
        serializer.WriteObject(stream, value);
    }
}
