/*
 * Describes the settings screen as a list of named sections. Each section holds items that carry a
 * name, a route, and whether an authenticated user is required.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Models.Configuration;

public class SettingsScreenOptions
{
    public List<Section> Sections { get; private set; } = [];
    
    public class Section
    {
        /// <summary>
        /// Marks the parameterless constructor for JSON deserialization, so Name and Items start
        /// from their empty defaults instead of going through the two-argument constructor.
        /// </summary>
        [JsonConstructor]
        public Section() { }
        
        public Section(string name, List<Item> items)
        {
            Name = name;
            Items = items;
        }

#nullable disable
        /// <summary>
        /// Required is enforced only by data-annotation validation. An empty Name still fails it
        /// because RequiredAttribute rejects empty strings by default, while an empty Items list
        /// passes because only null fails.
        /// </summary>
        [Required] public string Name { get; private set; } = "";
        [Required] public List<Item> Items { get; private set; } = [];
#nullable restore
    }

    public class Item
    {
        public Item(string name, string route, bool requiresAuthenticatedUser)
        {
            Name = name;
            Route = route;
            RequiresAuthenticatedUser = requiresAuthenticatedUser;
        }
        
        /// <summary>
        /// Marked for JSON so deserialization picks this constructor instead of the three-argument
        /// one.
        /// </summary>
        [JsonConstructor]
        public Item() { }

#nullable disable
        [Required] public string Name { get; private set; } = "";
        [Required] public string Route { get; private set; } = "";
#nullable restore
        public bool RequiresAuthenticatedUser { get; private set; }
    }
}
