// Stand-in for the store namespace that MenuManager, MapShipAnimationScript and
// ShipSelectionCharacterObjectScript import and use nothing from: an empty declaration.
namespace Stores
{
}
