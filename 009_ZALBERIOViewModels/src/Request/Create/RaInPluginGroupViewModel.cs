/*
 * Pairs a group name with its RaInPlugin list and derives from the name whether the group is shown
 * grouped.
 */
using ZALBERIO.Abstractions.Models.Plugins;

namespace ZALBERIO.ViewModels.Request.Create;

public class RaInPluginGroupViewModel
{
    public string Name { get; }

    public List<RaInPlugin> Plugins { get; }
    
    public bool ShowGrouped => !Name.IsNullOrEmpty();
    
    public RaInPluginGroupViewModel(string name, List<RaInPlugin> plugins)
    {
        Name = name;
        Plugins = plugins;
    }
}
