// DragonBones stand-in: Animation, an armature's player. It records which animation plays; a finite play
// (playTimes > 0) runs PLAY_SECONDS per time on engine frames and then dispatches COMPLETE; 0 or -1 loops.
namespace DragonBones
{
    public class Animation
    {
        /// <summary>The length of one play of any animation (the clips are in the missing art).</summary>
        private const float PLAY_SECONDS = 1f;

        private readonly UnityArmatureComponent owner;
        private string lastAnimationName;
        private bool isPlaying;
        private float remaining;    // seconds left of a finite play; < 0 while looping

        internal Animation(UnityArmatureComponent owner)
        {
            this.owner = owner;
        }

        /// <summary>Plays animationName playTimes times (0 or -1: loops).</summary>
        public void Play(string animationName, int playTimes = -1)
        {
            GotoAndPlayByTime(animationName, 0f, playTimes);
        }

        /// <summary>Plays animationName from time seconds, playTimes times (0 or -1: loops).</summary>
        public void GotoAndPlayByTime(string animationName, float time = 0f, int playTimes = -1)
        {
            lastAnimationName = animationName;
            isPlaying = true;
            remaining = playTimes > 0 ? playTimes * PLAY_SECONDS - time : -1f;
        }

        /// <summary>Shows animationName at time seconds, stopped.</summary>
        public void GotoAndStopByTime(string animationName, float time = 0f)
        {
            lastAnimationName = animationName;
            isPlaying = false;
        }

        internal void Advance(float dt)
        {
            if (!isPlaying || remaining < 0)
            {
                return;
            }
            remaining -= dt;
            if (remaining <= 0)
            {
                isPlaying = false;
                owner.Dispatch(EventObject.COMPLETE, lastAnimationName);
            }
        }
    }
}
