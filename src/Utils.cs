// PanelDailyControl imports this namespace (using Utils;) and uses nothing from it, so it only
// has to exist.
namespace Utils
{
}
