/*
 * Static helpers for random rolls and directions, downward raycasts against the default layer for
 * ground height and floor checks, navmesh reachability, monster idle moves near the player, blood
 * decals, and nearest-point search.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Utility
{
    /// <summary>
    /// Used both as the ray start height and as the not-found sentinel, and also as the starting
    /// distance in the nearest-point search.
    /// </summary>
    public static readonly float MAX_SCENE_HEIGHT = 100000f;

    /// <summary>
    /// Chance roll with four decimal places of resolution: happen 0.25 gives threshold 2500, and
    /// Random.Range(0, 10000) yields 0..9999, so 2500 of 10000 outcomes pass. Values of 1 or more
    /// always pass; 0 or less never do.
    /// </summary>
    public static bool Probability(float happen)
    {
        int result = UnityEngine.Random.Range(0, 10000);
        return result < (int)(happen * 10000);
    }

    /// <summary>
    /// Returns a unit vector with y at 0, since cosine and sine of the same angle have squared sum
    /// 1.
    /// </summary>
    public static Vector3 getRandomHorizonDir()
    {
        float angle = UnityEngine.Random.Range(0f, 360f);

        Vector3 dir = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
        return dir;
    }

    /// <summary>
    /// Casts straight down from height 100000 at (x, z) and returns the y of the first
    /// default-layer hit, or -100000 when nothing is hit.
    /// </summary>
    public static float getSceneHeight(float x, float z)
    {
        float height = -MAX_SCENE_HEIGHT;
        Ray ray;

        ray = new Ray();
        ray.direction = -Vector3.up;
        ray.origin = new Vector3(x, MAX_SCENE_HEIGHT, z);

        RaycastHit hit;

        bool result = Physics.Raycast(ray, out hit, float.PositiveInfinity, LayerManager.DefaultLayerMask);
        if (result)
        {
            height = hit.point.y;
        }

        return height;
    }

    /// <summary>
    /// Picks a point 2 units from the current player in a random horizontal direction and returns a
    /// move command for the monster to go there.
    /// </summary>
    public static CommandBase getMonsterIdleCommand(Character monster)
    {
        Vector3 playerPosition = PlayerManager.Instance.CurrentPlayer.transform.position;
        Vector3 dir = getRandomHorizonDir();
        Vector3 targetPosition = playerPosition + dir * 2;
        CommandMoveTo cm = new CommandMoveTo(monster, targetPosition);
        return cm;
    }

    public static GameObject createGameObject(string prefabPath)
    {
        return GameObjectManager.Instance.CreateGameObject(prefabPath);
    }

    public static bool CanReach(Vector3 srcPos,Vector3 destPos)
    {
        NavMeshPath path = new NavMeshPath();
        // Uses area mask 1 and counts only complete paths, so partial paths to a nearby point
        // return false.
        return NavMesh.CalculatePath(srcPos, destPos, 1, path) && path.status == NavMeshPathStatus.PathComplete;

    }

    public static bool isOnFloor(Vector3 position)
    {
        Ray ray;

        ray = new Ray();
        ray.direction = -Vector3.up;

        // Starts the ray 1 unit higher so a point lying exactly on the surface still finds it.
        position.y = position.y + 1;
        ray.origin = position;

        RaycastHit hit;

        bool result = Physics.Raycast(ray, out hit, float.PositiveInfinity, LayerManager.DefaultLayerMask);
        return result;
    }

    /// <summary>
    /// Spawns a blood decal 0.03 units above pos with one of three textures at random, a Blood
    /// component and a random rotation about the vertical axis.
    /// </summary>
    public static void generateRandomBlood(Vector3 pos)
    {
        pos.y = pos.y + 0.03f;
        GameObject go = GameObjectManager.Instance.CreateGameObject("Model/blood");
        string[] paths = { "Texture/xueji1", "Texture/xueji2", "Texture/xueji3" };
        Texture texture = Resources.Load(paths[UnityEngine.Random.Range(0, paths.Length)]) as Texture;
        go.renderer.material.mainTexture = texture;
        go.transform.position = pos;

        Utility.addComponent<Blood>(go);
        float rotateAngle = UnityEngine.Random.RandomRange(0f, 360f);
        go.transform.Rotate(Vector3.up, rotateAngle);
    }

    /// <summary>
    /// Extension form of AddComponent, callable as go.addComponent&lt;T&gt;().
    /// </summary>
    public static T addComponent<T>(this GameObject go) where T : UnityEngine.Component
    {
        return go.AddComponent<T>();
    }

    public static Vector3 getNearstPosition(Vector3 pos,List<Vector3> positions)
    {
        Vector3 selPosition = Vector3.zero;
        
        // Returns Vector3.zero for an empty list, or when every point is at least 100000 away; on
        // equal distances the earlier point is kept.
        float minDis = MAX_SCENE_HEIGHT;
        foreach (var tmpPos in positions)
        {
            float dis = (pos - tmpPos).magnitude;
            if (dis < minDis)
            {
                minDis = dis;
                selPosition = tmpPos;
            }
        }

        return selPosition;
    }
}
