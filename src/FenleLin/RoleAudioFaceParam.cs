using System.Collections.Generic;

namespace FenleLin
{
    /// <summary>
    /// How a character reacts to each of its events (CharacterEvent): the line it says and its animation.
    /// </summary>
    public class RoleAudioFaceParam
    {
        /// <summary>
        /// One reaction row per CharacterEvent. A TextId of 0 still plays State, just without a
        /// spoken line.
        /// </summary>
        public class FaceData
        {
            /// <summary>
            /// The name of the CharacterEvent.
            /// </summary>
            public string EventName;
            /// <summary>
            /// The line in the "CharVoiceTextCategory" localization; 0 when the character says nothing.
            /// </summary>
            public int TextId;
            /// <summary>
            /// The animator trigger of the character (its name).
            /// </summary>
            public PlayerState State;
        }

        public RoleId Role;
        /// <summary>
        /// Starts empty, so a new role has no reactions until rows are added.
        /// </summary>
        public List<FaceData> Datas = new List<FaceData>();

        public RoleAudioFaceParam(RoleId role)
        {
            Role = role;
        }
    }
}
