// Stands in for namespaces that src imports but takes nothing from (outside libraries and the game maker's missing code).
// Each holds one internal type: a using of a namespace from another assembly needs a type in it, and an internal one clashes with no name in src.

namespace I2.Loc
{
    internal static class NamespaceMarker { }
}

namespace RTLTMPro
{
    internal static class NamespaceMarker { }
}

namespace PersianRenderer
{
    internal static class NamespaceMarker { }
}

namespace ModestTree
{
    internal static class NamespaceMarker { }
}

namespace com.soomla.profile
{
    internal static class NamespaceMarker { }
}

namespace Soomla.Levelup
{
    internal static class NamespaceMarker { }
}

namespace Networking
{
    internal static class NamespaceMarker { }
}

namespace UI
{
    internal static class NamespaceMarker { }
}

namespace Social.DetailPlayer
{
    internal static class NamespaceMarker { }
}

namespace Soccer
{
    internal static class NamespaceMarker { }
}

namespace SoccerLeagueModels
{
    internal static class NamespaceMarker { }
}

namespace RalleriaSoccer.UI
{
    internal static class NamespaceMarker { }
}

namespace Modules.L10n
{
    internal static class NamespaceMarker { }
}

namespace TordeLix.MessageBox
{
    internal static class NamespaceMarker { }
}

namespace DialogBoxSystem
{
    internal static class NamespaceMarker { }
}

namespace UIController
{
    internal static class NamespaceMarker { }
}

namespace UIController.Controller
{
    internal static class NamespaceMarker { }
}
