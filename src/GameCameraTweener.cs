/*
 * Zooms an orthographic camera out until a chosen NGUI widget fits inside its view. Init records
 * the starting size and the widget, and subscribes to resume and game over, both of which restore
 * that size. Setting ScaleCamera to true starts the zoom, which stops by itself once the widget is
 * in view.
 */
using System.Runtime.Serialization.Formatters;
using Game;
using UnityEngine;

public class GameCameraTweener : MonoBehaviour
{
    [SerializeField]
    private Camera camera;

    private float startCameraSize;

    private UIWidget targetWidget;

    private bool scaleCamera;
    #region Properties
    public bool targetVisibleCamera
    {
        get
        {
            if (targetWidget == null)
                return false;
            Vector3[] cameraBounds = NGUITools.GetWorldCorners(camera);
            Vector3[] widgetBounds = targetWidget.worldCorners;
            var cbMin = new Vector2(cameraBounds[0].x, cameraBounds[0].y);
            var cbMax = new Vector2(cameraBounds[2].x, cameraBounds[2].y);
            var wbMin = new Vector2(widgetBounds[0].x, widgetBounds[0].y);
            var wbMax = new Vector2(widgetBounds[2].x, widgetBounds[2].y);
            // Corners 0 and 2 are the bottom-left and top-right of each rect. ConstrainRect
            // returns the shift needed to fit the widget inside the camera rect, so a near-zero
            // shift means it already fits.
            return NGUIMath.ConstrainRect(wbMin, wbMax, cbMin, cbMax).sqrMagnitude <= 0.05;
        }
    }

    public bool ScaleCamera
    {
        set
        {
            scaleCamera = value;
        }
    }
    #endregion


    public void Init(UIWidget targetWidget)
    {
        GameController.OnResumeGame += Reset;
        GameController.OnGameOver += Reset;
        scaleCamera = false;
        this.targetWidget = targetWidget;
        startCameraSize = camera.orthographicSize;
    }

    private void OnDestroy()
    {
        GameController.OnResumeGame -= Reset;
        GameController.OnGameOver -= Reset;
        scaleCamera = false;
        targetWidget = null;
    }

    #region MonoBehaviourMethods
    private void Update()
    {
        if (!scaleCamera)
            return;

        if (!targetVisibleCamera)
        {
            // The size grows by 5 units per second, about 0.083 per frame at 60 fps.
            camera.orthographicSize += Time.deltaTime * 5f;
        }
        else
            scaleCamera = false;
    }
    #endregion

    private void Reset()
    {
        scaleCamera = false;
        camera.orthographicSize = startCameraSize;
    }
}
