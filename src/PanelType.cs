/// <summary>
/// The shop panel being shown.
/// </summary>
public enum PanelType
{
    PLANE,
    MACHINE,
    MISSILE,
    SKIN,
    COINS
}
