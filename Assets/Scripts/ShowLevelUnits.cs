/*
 * Advances the player's level when the score reaches the current level's threshold, and shows the
 * level by shifting this object's texture horizontally. Start selects the level data for Level, a
 * 1-based index into Levels. In training, levels advance only in gyroscope mode and the texture
 * offset stays fixed. In play, a level-up also adds extra time, may start the minimum-distance
 * blink and plays a sound. On every screen, visibility follows tracking or gyroscope mode.
 */
using UnityEngine;

// que unidades se muestran en pantalla
public class ShowLevelUnits : MonoBehaviour
{
    ModelData _modelData;
    MenuController _menu;
    SettingsManager _settingsManager;
    public GUIText debug;
    public AudioSource LevelUpSound;
    public Transform _camera;
    public Transform _canasta;

    // Use this for initialization
    void Start()
    {
        _menu = MenuController.getInstance();
        _modelData = ModelData.getInstance();
        _modelData.CurrentLevelData = _modelData.Levels[_modelData.Level - 1];
        _settingsManager = SettingsManager.getInstance();
    }

    // Update is called once per frame
    void Update()
    {
        // si estamos en el modo entrenamiento o de disparos o inactivos
        if (_menu.CurrentScreen() == MenuMode.MENU_OFF_TRAINNING || _modelData.IsTrainning)
        {
            renderer.material.mainTextureOffset = new Vector2(0.55f, 0.0f);
            // GYROSCOPE
            if (_modelData.IsGyroscope && _modelData.Score >= _modelData.CurrentLevelData.Score && _modelData.Level < _modelData.Levels.Length)
            {
                _modelData.Level++;
                _modelData.LevelChanged = true;
                _modelData.CurrentLevelData = _modelData.Levels[_modelData.Level - 1];

                Vector3 temp = _camera.transform.position;
                // Keeps the camera GyroscopicDistance in front of _canasta on z: _canasta at z 10
                // and a distance of 4 put the camera at z 6.
                temp.z = _canasta.transform.position.z - _modelData.CurrentLevelData.GyroscopicDistance;
                _camera.transform.position = temp;
            }
        }
        // si tenemos el menu apagado (PLAY PULSADO)
        else if (_menu.CurrentScreen() == MenuMode.MENU_OFF)
        {
            if (_modelData.Score >= _modelData.CurrentLevelData.Score && _modelData.Level < _modelData.Levels.Length)
            {
                // Uses the ExtraTime of the level being left, since the switch happens below.
                _modelData.GameTime = _modelData.GameTime + _modelData.CurrentLevelData.ExtraTime;
                _modelData.ResetSounds();

                float previousMinimumDistance = _modelData.CurrentLevelData.MinimumDistance;
                _modelData.Level++;
                _modelData.LevelChanged = true;
                _modelData.CurrentLevelData = _modelData.Levels[_modelData.Level - 1];

                // Blinking starts only if the new minimum is larger, no blink is running, and the
                // current distance is below the new minimum.
                if ((_modelData.CurrentLevelData.MinimumDistance > previousMinimumDistance) &&
                    (_modelData.MinimumDistanceBlinkingTime <= 0) &&
                    (_modelData.CurrentDistance < _modelData.CurrentLevelData.MinimumDistance))
                {
                    _modelData.MinimumDistanceBlinkingTime = _settingsManager.MinimumDistanceBlinkingTime;
                    _modelData.BlinkingTime = 0.25f;
                }

                // No sound plays on the trackable-not-found screen or with sounds off; the null
                // check also covers an unassigned AudioSource.
                if (LevelUpSound && _menu.CurrentScreen() != MenuMode.MENU_TRACKABLE_NOT_FOUND && _modelData.SoundsEnabled)
                {
                    LevelUpSound.Play();
                }

                if (_modelData.IsGyroscope)
                {
                    Vector3 temp = _camera.transform.position;
                    temp.z = _canasta.transform.position.z - _modelData.CurrentLevelData.GyroscopicDistance;
                    _camera.transform.position = temp;
                }
            }

            // Recomputed every play frame, not only after a level change.
            float textureOffset = _modelData.GetTextureOffsetValue(_modelData.Level, false, true);
            renderer.material.mainTextureOffset = new Vector2(textureOffset, 0.0f);
        }

        // GYROSCOPE
        if (_modelData.TrackableFound || _modelData.IsGyroscope)
        {
            renderer.enabled = true;
        }
        else
        {
            renderer.enabled = false;
        }
    }
}
