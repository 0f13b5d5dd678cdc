// Stand-in for ELRIVO.ICAPKI2.Enums (outside base library): the options of ICAPKI2.Initialize.
namespace ELRIVO.ICAPKI2.Enums;

[Flags]
public enum GuiOptions
{
    None = 0,
}

[Flags]
public enum InitOptions
{
    None = 0,
}
