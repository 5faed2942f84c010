// RandomSprite imports this namespace; nothing in it is called.
namespace ExtensionMethods
{
}
