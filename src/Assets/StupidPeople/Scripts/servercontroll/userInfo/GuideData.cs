/// <summary>
/// Tracks progress through guide steps with two counters. guideIndex only ever grows: a smaller or
/// equal value is ignored, and a larger one calls changeProperty with SHOW_GUIDE. Any change to
/// closeIndex calls changeProperty with CLOSE_GUIDE. jumpToStep sets both counters directly and
/// raises no event. The flag properties compare against fixed limits: closeIndex below 9, 2 or 20,
/// or guideIndex below 1. isInStep(3) is true when guideIndex is 3 and closeIndex is 2, but turns
/// false once closeIndex reaches 3.
/// </summary>
public class GuideData:IData {
    public const string SHOW_GUIDE = "show-guide";
    public const string CLOSE_GUIDE = "close-guide";
    public const string CLOSE_All = "close-all";
    public const string GUIDING_CHANG = "guiding-chang";
    public const int MAX_STEP = 20;
    int _guideIndex = 0;
    int _closeIndex = 0;

    public int guideIndex {
        get {
            return _guideIndex;
        }
        set {
            if (value > _guideIndex) {
                _guideIndex = value;
              
                changeProperty(SHOW_GUIDE, _guideIndex);
            }
        }
    }

    public bool isGuide {
        get {
            return closeIndex < 9;
        }
    }

    public bool isOpenGuideBattle {
        get { return _guideIndex < 1; }
    }

    public int closeIndex {
        get {
            return _closeIndex;
        }
        set {
            if (_closeIndex != value) {
                _closeIndex = value;
                changeProperty(CLOSE_GUIDE, value);
            }
        }
    }

    public void closeAll() {
        changeProperty(CLOSE_All);
    }

    public bool isStopUpdate {
        get {
            return closeIndex < 2;
        }
    }

    internal bool haveGuide() {
        return closeIndex < 20;
    }

    public void jumpToStep(int step) {
        _guideIndex = step;
        _closeIndex = step;
    }
    public bool isInStep(int step)
    {
        return step == _guideIndex && _closeIndex < step;
    }
}
