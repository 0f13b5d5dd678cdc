/*
 * Supplies JSON helpers built on System.Text.Json with one shared default options object. ToJson
 * and FromJson use DefaultJsonOptions unless options are passed. Those defaults add converters
 * that write certificates as base64 of their raw data, SaleHardwareList as a plain array of
 * Hardware, and CultureInfo as a two-letter language code.
 */
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO;

public static class JsonExtensions
{
	public static string ToJson<T>(this T o, JsonSerializerOptions? jsonOptions = null) =>
		JsonSerializer.Serialize(o, jsonOptions ?? DefaultJsonOptions);

	public static T? FromJson<T>(this string json, JsonSerializerOptions? jsonOptions = null) =>
		JsonSerializer.Deserialize<T>(json, jsonOptions ?? DefaultJsonOptions);

	/// <summary>
	/// The web defaults give camelCase names and case-insensitive reading, and the relaxed encoder
	/// leaves characters such as non-ASCII letters unescaped. The instance is shared, and
	/// System.Text.Json locks options after first use, so converters must be added before any
	/// serialization.
	/// </summary>
	public static JsonSerializerOptions DefaultJsonOptions { get; } = new(JsonSerializerDefaults.Web)
	{
		Converters =
		{
			new X509Certificate2JsonConverter(),
			new SaleHardwareListConverter<Hardware>(),
			new CultureInfoJsonSerializer()
		},
		AllowTrailingCommas = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
	};
}

class X509Certificate2JsonConverter : JsonConverter<X509Certificate2>
{
	public override X509Certificate2? Read(ref Utf8JsonReader reader, Type typeToConvert,
		JsonSerializerOptions options)
	{
		// Returns null instead of throwing when the token is not valid base64.
		return reader.TryGetBytesFromBase64(out var certBytes) ? new X509Certificate2(certBytes) : null;
	}

	public override void Write(Utf8JsonWriter writer, X509Certificate2? value, JsonSerializerOptions options)
	{
		if (value is null)
		{
			writer.WriteNullValue();
			return;
		}

		writer.WriteBase64StringValue(value.RawData);
	}

	public override bool CanConvert(Type typeToConvert)
	{
		// Besides X509Certificate2, this also matches TalnevoCertificate.
		return typeToConvert == typeof(X509Certificate2) || typeToConvert == typeof(TalnevoCertificate);
	}
}

class SaleHardwareListConverter<T> : JsonConverter<SaleHardwareList>
{
	public override SaleHardwareList Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		// A JSON null deserializes to null and is replaced by an empty list.
		var list = JsonSerializer.Deserialize<List<Hardware>>(ref reader, options) ?? new List<Hardware>();

		return new SaleHardwareList(list);
	}

	public override void Write(Utf8JsonWriter writer, SaleHardwareList value, JsonSerializerOptions options)
	{
		JsonSerializer.Serialize(
			writer,
			value.ToList(),
			options);
	}
}

class CultureInfoJsonSerializer : JsonConverter<CultureInfo>
{
	public override CultureInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		// A null string becomes an empty name, which creates the invariant culture.
		return new CultureInfo(reader.GetString() ?? "");
	}

	public override void Write(Utf8JsonWriter writer, CultureInfo value, JsonSerializerOptions options)
	{
		// Only the language code is written, so a culture such as cs-CZ reads back as cs.
		writer.WriteStringValue(value.TwoLetterISOLanguageName);
	}
}
