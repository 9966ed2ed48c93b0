/*
 * A view type that Frontend.Show<RespawnView>() can look up; its behaviour is inherited from View.
 */
namespace Game.GUI
{
    public class RespawnView : View
    {
    }
}
