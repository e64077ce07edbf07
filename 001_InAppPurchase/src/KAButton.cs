public class KAButton : KAWidget
{
}
