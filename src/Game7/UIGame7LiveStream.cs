using UnityEngine;

namespace Game7
{
    /// <summary>
    /// The live video of the wheel. The video player is outside the project: this stand-in keeps
    /// the address it was given.
    /// </summary>
    public class UIGame7LiveStream : MonoBehaviour
    {
        public string Address { get; private set; }
        public bool IsPlaying { get; private set; }

        public void MyStart()
        {
            Address = null;
            IsPlaying = false;
        }

        public void InitVideo(string address, bool play)
        {
            Address = address;
            IsPlaying = play && !string.IsNullOrEmpty(address);
        }
    }
}
