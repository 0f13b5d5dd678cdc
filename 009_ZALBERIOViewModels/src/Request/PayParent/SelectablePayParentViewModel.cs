/*
 * Wraps one available pay parent for a selectable list, copying its id, name, price strings and
 * electronic-support flags into bindable properties once in the constructor. Operator instructions
 * are parsed only when the item carries a non-empty instruction string, and only then does the
 * instruction command exist. ShowInstructions depends on both selection and parsed instructions,
 * so the setters of IsSelected and Instructions each raise its change notification.
 */
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.PayParent;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Request.PayParent;

public class SelectablePayParentViewModel : Selectable<AvailablePayParent>
{
    private string _id;
    private string _name;
    private string _withVatIndication;
    private string _price;
    private string _priceWithVat;
    private bool _supportsElDoc;
    private bool _supportsElEmplConfirmation;
    private OperatorInstructions? _instructions;

    private ICommand _openInstructionCommand;

    /// <summary>
    /// Convenience overload that starts the item unselected.
    /// </summary>
    public SelectablePayParentViewModel(AvailablePayParent item, IWebLinkHelper webLinkHelper) : this(item, false, webLinkHelper) { }
    public SelectablePayParentViewModel(AvailablePayParent item, bool selected, IWebLinkHelper webLinkHelper) : base(item, selected)
    {
        Id = item.PayParentId;
        Name = item.Name;
        // Empty when the price already includes VAT, otherwise the marker "WithoutVat" for the
        // view.
        WithVatIndication = item.Price.WithVat ? "" : "WithoutVat";
        // Amount and symbol are joined by a space, e.g. amount 100 with symbol "$" gives "100 $".
        Price = item.Price.Amount + " " + item.Price.CurrencySymbol;
        PriceWithVat = item.Price.AmountWithVat + " " + item.Price.CurrencySymbol;
        SupportsElDoc = item.IsElectronicPayParent();
        SupportsElEmplConfirmation = item.Optionals.UsesElectronicEmploymentConfirmation;
        // Without instructions, Instructions stays null and OpenInstructionCommand is never
        // assigned, so bindings see a null command.
        if (!item.OperatorInstructions.IsNullOrEmpty())
        {
            Instructions = OperatorInstructions.CreateFromFormattedString(item.OperatorInstructions, webLinkHelper);
            OpenInstructionCommand = new RelayCommand<string>(OpenInstruction);
        }
    }

    public override bool IsSelected
    {
        get => base.IsSelected;
        set
        {
            // Writes the inherited backing field directly, then notifies the derived
            // ShowInstructions so the instruction area updates with selection.
            SetProperty(ref _isSelected, value);
            OnPropertyChanged(nameof(ShowInstructions));
        }
    }

    public string Id 
    {
        get => _id;
        set
        {
            SetProperty(ref _id, value);
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            SetProperty(ref _name, value);
        }
    }

    public string WithVatIndication
    {
        get => _withVatIndication;
        set
        {
            SetProperty(ref _withVatIndication, value);
        }
    }

    public string Price
    {
        get => _price;
        set
        {
            SetProperty(ref _price, value);
        }
    }

    public string PriceWithVat
    {
        get => _priceWithVat;
        set
        {
            SetProperty(ref _priceWithVat, value);
        }
    }

    public bool SupportsElDoc
    {
        get => _supportsElDoc;
        set
        {
            SetProperty(ref _supportsElDoc, value);
        }
    }

    public bool SupportsElEmplConfirmation
    {
        get => _supportsElEmplConfirmation;
        set
        {
            SetProperty(ref _supportsElEmplConfirmation, value);
        }
    }

    public OperatorInstructions? Instructions
    {
        get => _instructions;
        set
        {
            SetProperty(ref _instructions, value);
            OnPropertyChanged(nameof(ShowInstructions));
        }
    }

    /// <summary>
    /// True only for a selected item that has parsed instructions.
    /// </summary>
    public bool ShowInstructions => IsSelected && Instructions is not null;

    public ICommand OpenInstructionCommand 
    {
        get => _openInstructionCommand;
        set
        {
            SetProperty(ref _openInstructionCommand, value);
        }
    }

    private void OpenInstruction(string? id)
    {
        // Null or empty ids from the command parameter are ignored instead of being passed on.
        if(id.IsNullOrEmpty())
            return;
        Instructions?.OpenInstruction(id!);
    }
}
