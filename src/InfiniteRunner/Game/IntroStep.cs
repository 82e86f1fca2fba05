// One step of a level's story intro (set on IntroManager by the level scene): background, speech bubble,
// characters moving in, and the answers of a question step.
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class IntroStep
    {
        public string backgroundImage;
        public BackgroundAnimation backgroundAnimation;
        public string characterText;
        public TextBubbleColor textBackColor;
        public SpeechBubbleTipPosition textBackTipPosition;
        public CharacterStep[] characters;
        public GameObject[] characterInstances;
        public IntroAnswer[] answers;
    }

    public class IntroAnswer
    {
        public string answerText;
        public bool isCorrect;
    }

    public class CharacterStep
    {
        public string characterPrefab;
        public Vector3 startingPosition;
        public Vector3 endingPosition;
        public CharacterStepAnimationIn animationIn;
        public CharacterStepAnimationOut animationOut;
    }
}
