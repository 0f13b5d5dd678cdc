/*
 * Selectable wrapper for a QSCD device that copies the device's Id when constructed, using an
 * empty string when the item is null.
 */
using ZALBERIO.Abstractions.Models.Qscd;

namespace ZALBERIO.ViewModels.Request.Validation;

public class SelectQscdViewModel : Selectable<QscdDeviceModel>
{
    public SelectQscdViewModel(QscdDeviceModel item)
        : base(item)
    {
        Id = item?.Id ?? "";
    }

    public SelectQscdViewModel(QscdDeviceModel item, bool isSelected)
        : base(item, isSelected)
    {
        Id = item?.Id ?? "";
    }

    public string Id { get; set; }
}
