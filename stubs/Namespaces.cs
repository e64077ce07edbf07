// Stand-in for the outside plugins and modules whose namespaces the game's files import and use nothing from:
// a using of an unknown namespace does not compile, so each namespace gets one empty placeholder type.
namespace Glu.Plugins.AStore { internal class NamespacePlaceholder { } }
namespace CielaSpike { internal class NamespacePlaceholder { } }
namespace MMOKeys { internal class NamespacePlaceholder { } }
namespace Jackpot { internal class NamespacePlaceholder { } }
namespace Stores { internal class NamespacePlaceholder { } }
namespace SpawnMembershipErrors { internal class NamespacePlaceholder { } }
