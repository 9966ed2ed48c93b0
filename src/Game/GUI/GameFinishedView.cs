/*
 * A view type that Frontend.Show<GameFinishedView>() can look up; its behaviour is inherited from
 * View.
 */
namespace Game.GUI
{
    public class GameFinishedView : View
    {
    }
}
