/// <summary>
/// Singleton that stores the current button type and an advertising type, where TypeButtonChange
/// overwrites the button type. EventCode groups ushort codes: 0 for no callback, 1 to 10 for
/// buttons, plus a separate error code.
/// </summary>
public class ButtonManager : Singleton<ButtonManager>
{
    public ButtonType m_BtnType;
    public AdvertisingType m_AdsType;

    public void TypeButtonChange(ButtonType Type)
    {
        m_BtnType = Type;
    }
}

public class EventCode
{
    public const ushort NO_CALLBACK = 0;

    public const ushort Button_1 = 1;
    public const ushort Button_2 = 2;
    public const ushort Button_3 = 3;
    public const ushort Button_4 = 4;
    public const ushort Button_5 = 5;
    public const ushort Button_6 = 6;
    public const ushort Button_7 = 7;
    public const ushort Button_8 = 8;
    public const ushort Button_9 = 9;
    public const ushort Button_10 = 10;
    public const ushort Erro = 911;
}
