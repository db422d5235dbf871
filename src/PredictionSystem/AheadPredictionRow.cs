/*
 * Holds the state for one upcoming-match entry of the prediction list, adding an id, team display
 * widgets and a score disk to the shared PredictionRow behaviour.
 */
using TordeLix;
using Networking;
using PredictionModels;
using UnityEngine;

namespace PredictionSystem
{
    public class AheadPredictionRow : PredictionRow
    {
        [HideInInspector]
        public int id; //ID کل مسابقه

        public UITexture flagUITexture;
        public UILabel teamName;
        public PredictionData predictionData;
        public ChangeUVOffset numberDisk;
        Coroutine LeaderBoardTimer;
        public int EventRefreshSecound = 1;
        public UIAtlas uiatlas;
        private UISpriteData uiSpritedata;

        /// <summary>
        /// Pairs a team id with its name.
        /// </summary>
        public struct TeamsFlag
        {
            public int ID;
            public string Name;
        }
    }
}
