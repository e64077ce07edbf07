public class ObbLoading : KAUI
{
}
