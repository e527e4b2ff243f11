/*
 * Turns vertical touch drags on the teams, highscores and ranking screens into a shared scroll
 * offset with flick inertia. A touch becomes a drag once it travels far enough or lasts long
 * enough. While dragging, CalculateVelocity keeps a rolling window of per-frame velocities. On
 * release these are averaged into _velocity, which then decays each frame on any screen.
 */
using UnityEngine;
using System.Collections.Generic;

// Controla el scroll en los menu.
public class ScrollTouch : MonoBehaviour
{
    MenuController _menu;

    public static bool isDragging = false;
    public static Vector2 scrollPosition;

    Vector2 previousPosition;    // The last frame's position
    Vector2 touchPosition;
    Vector2 _velocity;
    List<Vector2> _velocities;

    // Draggin stuffs
    public static int scrollBegins;
    /// <summary>
    /// Path length in pixels, summed over Moved frames, after which a touch counts as a drag;
    /// m_TimeoutThreshold is the same limit in seconds.
    /// </summary>
    public float m_DraggingThreshold = 10.0f;
    public float m_TimeoutThreshold = 0.5f;

    float dragTime;
    float drag;

    public void Start()
    {
        _menu = MenuController.getInstance();

        dragTime = drag = 0.0f;
        _velocities = new List<Vector2>();
        _velocity = Vector2.zero;

        scrollBegins = 0;
    }

    // Update is called once per frame
    public void Update()
    {

        if ((_menu.CurrentScreen() == MenuMode.MENU_TEAMS) || (_menu.CurrentScreen() == MenuMode.MENU_HIGHSCORES) 
            || (_menu.CurrentScreen() == MenuMode.MENU_RANKING_MAIN) || (_menu.CurrentScreen() == MenuMode.MENU_RANKING_SUB))
        {
            foreach (Touch touch in Input.touches)
            {
                // Touch y counts up from the bottom, so this is the distance from the top edge;
                // touches within the top scrollBegins pixels are ignored.
                if ((Screen.height - touch.position.y) > scrollBegins)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        previousPosition = touch.position;
                        touchPosition = touch.position;
                        dragTime = 0.0f;
                        drag = 0.0f;
                        _velocity = Vector2.zero;

                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        touchPosition = touch.position;
                        Vector2 distance = touchPosition - previousPosition;
                        scrollPosition.y += distance.y;

                        // Dragging
                        if (isDragging == false)
                        {
                            drag += Mathf.Sqrt(distance.x * distance.x + distance.y * distance.y);
                            dragTime += touch.deltaTime;

                            // Example: moves of 4, 3 and 5 pixels sum to 12 and pass the threshold
                            // of 10 on the third frame; a slow finger still qualifies after 0.5 s.
                            if (drag >= m_DraggingThreshold || dragTime >= m_TimeoutThreshold)
                            {
                                isDragging = true;
                            }
                            else
                            {
                                previousPosition = touchPosition;
                            }
                        }
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        scrollPosition.y += touch.position.y - previousPosition.y;
                        isDragging = false;

                        CalculateVelocity();

                        _velocity = Vector2.zero;
                        foreach (Vector2 v in _velocities)
                        {
                            _velocity += v;
                        }

                        // With no samples Count is 0 and the division yields NaN, which fails both
                        // sign tests below, so no inertia is applied.
                        _velocity /= _velocities.Count;
                        _velocities.Clear();

                    }
                    else if (touch.phase == TouchPhase.Stationary && isDragging == false)
                    {

                        dragTime += touch.deltaTime;

                        if (dragTime >= m_TimeoutThreshold)
                        {
                            isDragging = true;
                        }
                    }
                }
            }
        }

        if (isDragging)
        {
            CalculateVelocity();
        }

        // Inertia loses 20 per frame, not per second, and snaps to zero below 20: a release at 100
        // moves at 80, 60, 40 and 20 over four frames, then stops.
        if (_velocity.y > 0)
        {
            if (_velocity.y < 20)
            {
                _velocity.y = 0;
            }
            else
            {
                _velocity.y -= 20;

                scrollPosition.y += _velocity.y * Time.deltaTime;
            }
        }
        else if (_velocity.y < 0)
        {
            if (_velocity.y > -20)
            {
                _velocity.y = 0;
            }
            else
            {
                _velocity.y += 20;

                scrollPosition.y += _velocity.y * Time.deltaTime;
            }
        }

        // NaN plus anything stays NaN, so a NaN offset would never recover without this reset.
        if (float.IsNaN(scrollPosition.y))
        {
            scrollPosition.y = 0.0f;
        }
    }

    void CalculateVelocity()
    {
        // A zero previous position, the field's default before any touch, gives no sample, so no
        // velocity is measured from the screen origin.
        if (previousPosition != Vector2.zero)
        {
            Vector2 _v = (touchPosition - previousPosition) / Time.deltaTime;
            _velocities.Add(_v);

            // Affects 0.2 seconds of moving.. 
            int _nVel = (int)(0.2f / Time.deltaTime);
            // Window size follows the frame rate: at 0.02 s per frame, 0.2 / 0.02 = 10 samples are
            // kept; only one is dropped per call, so a shrinking limit trims the list gradually.
            if (_velocities.Count > _nVel)
            {
                _velocities.RemoveAt(0);
            }
        }

        previousPosition = touchPosition;
    }
}
