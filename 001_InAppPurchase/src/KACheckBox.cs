public class KACheckBox : KAToggleButton
{
}
