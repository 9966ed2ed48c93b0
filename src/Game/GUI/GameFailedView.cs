/*
 * A view type that Frontend.Show<GameFailedView>() can look up; its behaviour is inherited from
 * View.
 */
namespace Game.GUI
{
    public class GameFailedView : View
    {
    }
}
