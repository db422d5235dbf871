/*
 * Declares an empty internal class with no fields or methods.
 */
namespace Assets.Scripts
{
    internal class FormationsRawData
    {
    }
}
