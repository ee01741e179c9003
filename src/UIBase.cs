/// <summary>
/// Base of UI components. Registration, sending and unregistering on destroy come from MonoBase,
/// which registers each ID at its family's manager (UIManager for 3000-5999).
/// </summary>
public class UIBase : MonoBase
{
}
