namespace PredictionSystem
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The flag of one side of a prediction row: its own material copy, the texture widget showing
    /// it and the club name key.
    /// </summary>
    [Serializable]
    public class FlagData
    {
        public Material flagMaterial;
        public UITexture flagTexure;
        public string name;
    }
}
