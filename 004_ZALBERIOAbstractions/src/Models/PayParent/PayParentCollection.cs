/*
 * Sorts a list of pay parents by runtime type into available and unavailable lists, keeps the full
 * list, and can name a default available pay parent.
 */
namespace ZALBERIO.Abstractions.Models.PayParent;

public class PayParentCollection
{
    private readonly List<PayParent> _allPayParents = [];
    private readonly List<AvailablePayParent> _availabledPayParents = [];
    private readonly List<UnavailablePayParent> _unavailablePayParents = [];

    public PayParentCollection(List<PayParent> payParents)
    {
        ZALBERIO.Guard.ThrowHelper.EnsureNotNull(payParents, nameof(payParents));

        // The given list is held as is, while the two filtered lists below are new lists built
        // once here, so later changes to the given list reach AllPayParents only.
        _allPayParents = payParents;
        // A pay parent of neither subtype appears only in AllPayParents.
        _availabledPayParents = [.. payParents.OfType<AvailablePayParent>()];
        _unavailablePayParents = [.. payParents.OfType<UnavailablePayParent>()];
    }

    public PayParentCollection(List<PayParent> payParents, AvailablePayParent defaultPp) :
        this(payParents)
    {
        DefaultPayParent = defaultPp;
    }

    public IReadOnlyCollection<PayParent> AllPayParents => _allPayParents;

    public AvailablePayParent? DefaultPayParent { get; init; }

    public IReadOnlyCollection<AvailablePayParent> AvailablePayParents => _availabledPayParents;

    public IReadOnlyCollection<UnavailablePayParent> UnavailablePayParents => _unavailablePayParents;
}
