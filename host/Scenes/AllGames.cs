using System.Linq;

namespace Host
{
    /// <summary>
    /// The debug list of every catalogue game (GameSelectorGUI): a button per game starts it
    /// without the selector.
    /// </summary>
    static class AllGamesScene
    {
        [Scene("AllGames")]
        static void Build()
        {
            var gui = Kit.Add<GameSelectorGUI>("GameSelectorGUI");
            gui.allGameNames = GameInfoList.Instance.GetAllInfos().Select(g => g.systemGameName).ToArray();
        }
    }
}
