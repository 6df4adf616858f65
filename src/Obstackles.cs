using System;
using System.Collections.Generic;
using UnityEngine;

public class Obstackles : MonoBehaviour
{
    public class Obst
    {
        public GameObject gameObject;
    }

    #region Singleton

    public static Obstackles I;

    private List<Obst> obstacles = new List<Obst>();

    private void Awake()
    {
        I = this;
    }

    #endregion


    /// <summary>
    /// return true if given position to spawn is not overlaping any obstacle, also triger on success callback with given position to spawn
    /// </summary>
    public bool HaveFreePlace(Vector3 pos, float width, float height, Action<Vector3> OnSuccess)
    {
        obstacles.RemoveAll(o => o.gameObject == null);

        foreach (var obstacle in obstacles)
        {
            var obstaclePosition = obstacle.gameObject.transform.position;
            var distX = Mathf.Abs(obstaclePosition.x - pos.x);
            var distY = Mathf.Abs(obstaclePosition.y - pos.y);
            // The full width and height are used as the gap, not halves. An obstacle at x 0 blocks
            // pos x 1.5 when width is 2, provided the y gap is also under height.
            if (distX < width && distY < height)
                return false;
        }

        // spawn he object!
        OnSuccess(pos);
        return true;
    }

    public void Register(GameObject go)
    {
        obstacles.Add(new Obst() { gameObject = go });
    }

    public void Clear()
    {
        obstacles.RemoveAll(o => o.gameObject == null);
        foreach (var obstacle in obstacles)
        {
            Destroy(obstacle.gameObject);
        }
        obstacles.Clear();
    }

    public bool IsEmpty()
    {
        // The early return skips the prune when the list is already empty.
        if (obstacles.Count == 0)
            return true;

        obstacles.RemoveAll(o => o.gameObject == null);
        return obstacles.Count == 0;
    }
}
