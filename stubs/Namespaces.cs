// Stand-in for the asset-store packages DigitalRuby.Tween, RengeGames and PixelCrushers.DialogueSystem:
// only their namespaces, which the game's usings name; nothing in them is used.
namespace DigitalRuby.Tween { }
namespace RengeGames { }
namespace PixelCrushers.DialogueSystem { }
