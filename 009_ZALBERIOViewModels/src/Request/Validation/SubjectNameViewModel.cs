using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels.Request.Validation;

public class SubjectNameViewModel : ObservableObject
{
    private string _oid;
    private string _oidResxFriendlyName;
    private string _value;
    private bool _isHighlighted = false;

    /// <summary>
    /// Starts as an empty array rather than null, so views can bind to Children without checking.
    /// </summary>
    private SubjectNameViewModel[] _children = [];

    public SubjectNameViewModel(string oid, string value, bool isHighlighted = false)
    {
        this._oid = oid;
        _value = value;
        _isHighlighted = isHighlighted;
        // This call is virtual and runs inside the constructor, so an override runs before the
        // derived constructor body.
        OidToResxFriendlyName();
    }

    public string Oid { get => _oid; set => SetProperty(ref _oid, value); }
    public string OidResxFriendlyName { get => _oidResxFriendlyName; set => SetProperty(ref _oidResxFriendlyName, value); }
    public string Value { get => _value; set => SetProperty(ref _value, value); }
    public bool IsHighlighted { get => _isHighlighted; set => SetProperty(ref _isHighlighted, value); }

    public SubjectNameViewModel[] Children { get => _children; set => SetProperty(ref _children, value); }

    protected virtual void OidToResxFriendlyName()
    {
        // Dots become underscores, so "1.2.3" gives "Oid_1_2_3"; a null OID gives "Oid_null".
        var oidFriendly = (Oid ?? "null").Replace('.', '_');
        OidResxFriendlyName = "Oid_" + oidFriendly;
        if (SR.Get(OidResxFriendlyName) == OidResxFriendlyName)
        {
            this.OidResxFriendlyName = this.Oid;
        }
    }
}

public partial class MandateSubjectNameViewModel : SubjectNameViewModel
{
    /// <summary>
    /// highlitableItems is used for lookups in each branch, so it must not be null; child rows
    /// receive the same set.
    /// </summary>
    public MandateSubjectNameViewModel(string oid, string value, bool isMandant,
        HashSet<string> highlitableItems)
        : base(oid, value, false)
    {
        if (oid == "2.5.4.5")
        {
            string newOid = "Mandate_{0}_SerialNumber";

            // Pattern: NTR/IDC/PAS/VAT/SZ/PNO + optional ':' + 2-char country code + '-' + identifier
            Match match = SerialNumberDocumentRegex().Match(value);
            // For example "VAT:SK-999" gives VAT, SK and 999, and "PNOCZ-1234" gives PNO, CZ and
            // 1234; the pattern is not anchored, so it may match anywhere in the value.
            if (match != null && match.Success)
            {
                newOid = string.Format(newOid, match.Groups[1].Value);
                List<MandateSubjectNameViewModel> collection = new List<MandateSubjectNameViewModel>();
                collection.Add(new MandateSubjectNameViewModel("Mandate_DocumentType", match.Groups[1].Value, isMandant, highlitableItems));
                collection.Add(new MandateSubjectNameViewModel("Mandate_DocumentIssuer", match.Groups[2].Value, isMandant, highlitableItems));
                // For a mandant, a row with an empty OID and the MANDANT value is placed between
                // the issuer and the number.
                if (isMandant)
                {
                    collection.Add(new MandateSubjectNameViewModel("", MANDANT, isMandant, highlitableItems));
                }

                collection.Add(new MandateSubjectNameViewModel("Mandate_DocumentNumber", match.Groups[3].Value, isMandant, highlitableItems));
                SubjectNameViewModel[] array = [.. collection];
                Children = array;
            }

            // Without a match, no children are built and the key keeps its {0} placeholder.
            OidResxFriendlyName = newOid;
            IsHighlighted = highlitableItems.Contains(newOid);
        }
        else
        {
            var oidFriendly = (Oid ?? "null").Replace('.', '_');
            OidResxFriendlyName = "Oid_" + oidFriendly;
            if (SR.Get(OidResxFriendlyName) == OidResxFriendlyName)
            {
                this.OidResxFriendlyName = this.Oid;
            }
            // Oid is checked first, so OidResxFriendlyName is used only when Oid is null.
            IsHighlighted = highlitableItems.Contains(Oid ?? OidResxFriendlyName ?? "");
        }
    }

    /// <summary>
    /// Left empty because the base constructor would otherwise set a key that this class's
    /// constructor replaces.
    /// </summary>
    protected override void OidToResxFriendlyName()
    {
        return;
    }

    private const string MANDANT = "MANDANT";

    /// <summary>
    /// The groups are document type, a two-character issuer code and the rest of the value as the
    /// number; the colon is optional.
    /// </summary>
    [GeneratedRegex(@"(NTR|IDC|PAS|VAT|SZ|PNO):?(\w{2})-(.+)")]
    private static partial Regex SerialNumberDocumentRegex();
}
