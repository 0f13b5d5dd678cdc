/*
 * Chooses an Avalonia data template for a RaInPluginGroupViewModel, building through Grouped when
 * its ShowGrouped flag is true and through Ungrouped otherwise.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using ZALBERIO.ViewModels.Request.Create;

namespace ZALBERIO.Views.Request.Create;

public class RaInPluginGroupDataTemplateSelector : IDataTemplate
{
    public required IDataTemplate Grouped { get; set; }
    public required IDataTemplate Ungrouped { get; set; }
    
    #region ITemplate<object?, Control> Members

    public Control? Build(object? param)
    {
        // The pattern fails for null or any other type as well, so those inputs also go to
        // Ungrouped.
        if (param is RaInPluginGroupViewModel { ShowGrouped: true })
        {
            return Grouped.Build(param);
        }
        return Ungrouped.Build(param);
    }

    #endregion

    #region ITemplate Members
    
    public bool Match(object? data)
    {
        // Avalonia checks Match first, so this selector only handles RaInPluginGroupViewModel
        // instances.
        return data is RaInPluginGroupViewModel;
    }
    
    #endregion
}
