/*
 * Moves a UI widget by device tilt on each physics step and wraps it horizontally, so that once
 * its local x leaves a band set in Awake it jumps to the opposite edge. Movement happens only
 * while the translate flag is on, and the write-only Translate property switches that flag.
 */
using UnityEngine;

public class AccelerometerTranslator : MonoBehaviour
{
    [SerializeField]
    private bool translate;

    [SerializeField]
    private bool translateByX = true;

    [SerializeField]
    private bool translateByY;

    [SerializeField]
    private float translateDelta = 3f;

    private Transform _cashedTransform;
    private float _targetSafeArea;
    private UIWidget _widget;

    #region MonoBehaviourMethods
    private void Awake()
    {
        _cashedTransform = transform;
        _widget = GetComponent<UIWidget>();
        // This is the half-width of the wrap band: the root panel width plus the widget width,
        // divided by 2.2. For example, 720 + 100 = 820 gives about 372.7.
        // GameController.SharedInstance and its RootPanel must already exist when Awake runs.
        _targetSafeArea = Mathf.RoundToInt(Game.GameController.SharedInstance.RootPanel.width + _widget.width) / 2.2f;
    }

    private void FixedUpdate()
    {
        if (translate)
        {
            if (_cashedTransform)
            {
                _cashedTransform.Translate(translateTarget);
                // The wrap check runs after every move, so the widget ends each physics step
                // inside the band.
                resetTargetPosition();
            }
        }
    }
    #endregion

    #region PrivateMethods

    Vector2 translateTarget
    {
        get
        {
            float deltaT = Time.smoothDeltaTime;
            Vector2 target = Vector2.zero;
            if (translateByX)
            {
                // Scaling by smoothDeltaTime makes the speed per second; for example, tilt 0.5 ×
                // 0.02 s × 3 = 0.03 units per step.
                target.x = deltaT * Input.acceleration.x * translateDelta;
            }
            if (translateByY)
            {
                target.y = deltaT * Input.acceleration.y * translateDelta;
            }
            return target;
        }
    }

    private void resetTargetPosition()
    {
        Vector2 targetLocalPos = _cashedTransform.localPosition;
        if (targetLocalPos.x > _targetSafeArea ||
            targetLocalPos.x < -_targetSafeArea)
        {
            // Crossing the right edge lands on the left edge and the reverse, so x = 380 with a
            // band of 372.7 becomes -372.7, while y is left unchanged.
            targetLocalPos.x = targetLocalPos.x > _targetSafeArea ? -_targetSafeArea : _targetSafeArea;
            _cashedTransform.localPosition = targetLocalPos;
        }
    }
    #endregion
    #region PublicMethods
    public bool Translate
    {
        set
        {
            translate = value;
        }
    }

    #endregion
}
