/*
 * Name and value pair; items with equal fields compare equal.
 */
namespace ZALBERIO.Abstractions.Models;

public record SANItem(string Name, string Value);
