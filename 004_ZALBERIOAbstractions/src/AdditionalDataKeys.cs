/*
 * Defines two shared string keys, MaxDocumentSize and OptionalFieldCount, as constants.
 */
namespace ZALBERIO.Abstractions;

public static class AdditionalDataKeys
{
	public static readonly string MAX_DOCUMENT_SIZE = "MaxDocumentSize";
	public static readonly string OPTIONAL_FIELD_COUNT = "OptionalFieldCount";
}
