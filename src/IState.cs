/*
 * Movement state the player delegates to; GetState names it for string comparisons.
 */
namespace Race
{
    public interface IState
    {
        string GetState();
        void UpdatePosition(Player player);
    }
}
