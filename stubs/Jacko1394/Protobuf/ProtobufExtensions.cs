// Stand-in for the maker's Jacko1394 helper library (no registry serves it): replaces
// Jacko1394.Protobuf.ProtobufExtensions, with only the members the portal calls:
// ToProtobufString and FromProtobufString, done with protobuf-net.

using ProtoBuf;

namespace Jacko1394.Protobuf
{
    public static class ProtobufExtensions
    {
        /// <summary>
        /// Serialises the object with protobuf-net and returns the bytes as base64 text.
        /// </summary>
        public static string ToProtobufString<T>(this T obj)
        {
            using var memory = new MemoryStream();
            Serializer.Serialize(memory, obj);
            return Convert.ToBase64String(memory.ToArray());
        }

        /// <summary>
        /// Reads base64 text written by ToProtobufString. Null or blank text gives default; text
        /// that is not base64 throws FormatException.
        /// </summary>
        public static T? FromProtobufString<T>(this string? data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return default;
            }

            using var memory = new MemoryStream(Convert.FromBase64String(data));
            return Serializer.Deserialize<T>(memory);
        }
    }
}
