// Data a screen hangs on a widget (SetUserData/GetUserData); screens derive their own kinds.
public class KAWidgetUserData
{
}
