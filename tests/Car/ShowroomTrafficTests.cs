/*
 * Covers the showroom and car body choice (C5) and the traffic behaviour (C6). Body builds a car
 * prefab with a CarConfig and a TransformPreDefine pose. Pool wraps prefabs into a
 * carBodyManager.CarPools entry with a prefs key and a minimum value. Manager puts the pools on an
 * inactive object, which each fact activates once the references and PlayerPrefs keys it needs are
 * set. Traffic comes from CarScene.Traffic, with honk and self-destroy scripts added.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandIn;
using Xunit;

// The car runner's showroom and car bodies (C5) and its traffic (C6).
public class ShowroomTrafficTests : EngineTest
{
    /// <summary>
    /// The prefab carries the stats carBodyManager reads: top speed, boost speed and whether the
    /// wheels leave skid trails. The pose puts the body 0.5 up, facing +z, at unit scale.
    /// </summary>
    static GameObject Body(string name, float maxSpeed, float maxBoostSpeed, bool skid)
    {
        GameObject car = Loop.Prefab(name);
        CarConfig config = car.AddComponent<CarConfig>();
        config.maxSpeed = maxSpeed;
        config.maxBoostSpeed = maxBoostSpeed;
        config.hasSkidTrail = skid;
        TransformPreDefine pose = car.AddComponent<TransformPreDefine>();
        pose.Position = new Vector3(0f, 0.5f, 0f);
        pose.LookRotation = new Vector3(0f, 0f, 1f);
        pose.Scale = Vector3.one;
        return car;
    }

    /// <summary>
    /// poolName and key are the same string. In the facts, an empty key with minimum 0 is the base
    /// pool, while key "level" with minimum 5 stays locked at level 3.
    /// </summary>
    static carBodyManager.CarPools Pool(string key, int minKeyValue, params GameObject[] cars)
    {
        return new carBodyManager.CarPools {
            poolName = key, key = key, minKeyValue = minKeyValue,
            pool = cars.Select(c => new carBodyManager.CarGameObject { car = c }).ToArray() };
    }

    static carBodyManager Manager(params carBodyManager.CarPools[] pools)
    {
        // The object is left inactive so skyCarPool and the other references are in place before
        // the manager's start-up code runs.
        GameObject go = Inactive("CarBodies");
        carBodyManager manager = go.AddComponent<carBodyManager>();
        manager.skyCarPool = pools;
        return manager;
    }

    [Fact]
    public void C5_the_showroom_wraps_around_and_the_chosen_body_sets_the_car()
    {
        var cars = new GameObject[3];
        // Three show cars stand 10 apart on x: at 0, 10 and 20.
        for (int i = 0; i < 3; i++)
        {
            cars[i] = new GameObject("Showcar" + i);
            cars[i].transform.position = new Vector3(10f * i, 0f, 0f);
        }
        GameObject showroom = Inactive("Showroom");
        buyCarScript buy = showroom.AddComponent<buyCarScript>();
        buy.cars = cars;
        Camera selectCam = new GameObject("CarSelectCam").AddComponent<Camera>();
        selectCam.transform.position = new Vector3(0f, 2f, -6f);
        moveCarSelectCam pan = showroom.AddComponent<moveCarSelectCam>();
        pan.CarSelectCam = selectCam;
        pan.bCS = buy;
        showroom.SetActive(true);
        // The camera stays at the first car's x, and the shown car turns about 30° in one second.
        Loop.Run(1f);
        Assert.Equal(0f, selectCam.transform.position.x, 1);
        Assert.InRange(cars[0].transform.eulerAngles.y, 29f, 31f);     // the shown car turns, 30° a second

        // The index walks 0 → 1 (x 10), then 2 and wraps to 0; a step left from 0 wraps to 2 (x
        // 20). The camera's z stays at -6 throughout.
        pan.toRightCar();
        Loop.Run(1f);
        Assert.Equal(10f, selectCam.transform.position.x, 1);
        pan.toRightCar();
        pan.toRightCar();                                    // past the last car: back to the first
        Loop.Run(1f);
        Assert.Equal(0f, selectCam.transform.position.x, 1);
        pan.toLeftCar();                                     // before the first: the last
        Loop.Run(1f);
        Assert.Equal(20f, selectCam.transform.position.x, 1);
        Assert.Equal(-6f, selectCam.transform.position.z, 1);

        // the chosen body (its number kept in the prefs) goes on the player car
        PlayerPrefs.SetInt("LoadedCarID", 1);
        CarScene s = CarScene.Build();
        GameObject model = new GameObject("Model");
        model.transform.SetParent(s.body.transform, false);
        var wheels = new[] { new GameObject("WheelL").AddComponent<WheelEffects>(), new GameObject("WheelR").AddComponent<WheelEffects>() };
        // Pool 0 holds Roadster at index 0 and Truck at index 1, and fastSelCarBody(0, 1) picks
        // the Truck. Top speed and target speed become 55 and boost speed 120, and its
        // hasSkidTrail false turns allowSkid off on both wheels.
        carBodyManager manager = Manager(Pool("", 0, Body("Roadster", 40f, 80f, true), Body("Truck", 55f, 120f, false)));
        // The Model child under the body is expected to be destroyed and replaced by one Truck
        // clone at the pose's position.
        manager.originalSkyCar = model;
        manager.carGameControllerScript = s.drive;
        manager.carControllerScript = s.car;
        manager.powerUpBoostScript = s.boost;
        manager._WheelEffects = wheels;
        manager.gameObject.SetActive(true);
        // switchCamera cycles through cams: from the select camera to the game camera, and on the
        // next call back to the first.
        var cams = new[] { selectCam, new GameObject("GameCamera").AddComponent<Camera>() };
        cams[1].enabled = false;
        var switcher = new GameObject("CameraSwitch").AddComponent<switchCamera>();
        switcher.cams = cams;
        Loop.Frames(2);

        manager.fastSelCarBody(0, 1);
        manager.actualizeCarConfiguration();
        switcher.nextCamera();
        Assert.True(cams[1].enabled);
        Assert.False(cams[0].enabled);
        s.start.startGame();
        Loop.Run(4f);

        Assert.True(model == null);
        Transform truck = s.body.transform.Cast<Transform>().Single();
        Assert.Equal("Truck(Clone)", truck.name);
        Assert.Equal(new Vector3(0f, 0.5f, 0f), truck.localPosition);
        Assert.Equal(55f, s.car.m_Topspeed);
        Assert.Equal(55f, s.drive.targetSpeed);
        Assert.InRange(s.car.CurrentSpeed, 53f, 57f);
        Assert.Equal(120f, s.boost.ActiveBoostSpeed);
        Assert.Equal(55f, s.boost.__originalCarMaxSpeed);
        Assert.All(wheels, w => Assert.False(w.allowSkid));
        switcher.nextCamera();
        Assert.True(cams[0].enabled);                        // wrapped around
        Assert.False(cams[1].enabled);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C5_bought_cars_pool_keys_and_the_paid_override_decide_what_is_available()
    {
        // The bought Coupe and level 3 are set in the prefs before either manager starts.
        PlayerPrefs.SetInt("Coupe", 1);                      // bought
        PlayerPrefs.SetInt("level", 3);
        GameObject roadster = Body("Roadster", 40f, 80f, true), coupe = Body("Coupe", 45f, 90f, true),
            van = Body("Van", 35f, 70f, true), racer = Body("Racer", 70f, 150f, false);
        carBodyManager manager = Manager(Pool("", 0, roadster, coupe, van), Pool("level", 5, racer));
        manager.gameObject.SetActive(true);
        Loop.Frames(1);
        carBodyManager.CarPools[] pools = manager.skyCarPool;
        // Roadster is free, Coupe is bought and Van is neither, which gives two unlocked cars; the
        // Racer's pool needs level 5.
        Assert.Equal(new[] { true, true, false }, pools[0].pool.Select(c => c.available));   // the first car is free
        Assert.False(pools[1].pool[0].available);
        Assert.True(pools[0].__unlocked);
        Assert.False(pools[1].__unlocked);                   // level 3 of 5
        Assert.Equal(70f, pools[1].pool[0].__maxSpeed);      // stats are read from every prefab
        Assert.False(pools[1].pool[0].__carHasSkidTrail);
        Assert.Equal(2, PlayerPrefs.GetInt("unlockedCars"));

        // With payed set, a fresh manager treats every pool and every car as available, which
        // counts 4 cars.
        PlayerPrefs.SetInt("payed", 1);
        carBodyManager paid = Manager(Pool("", 0, roadster, coupe, van), Pool("level", 5, racer));
        paid.gameObject.SetActive(true);
        Loop.Frames(1);
        Assert.True(paid.skyCarPool.All(p => p.__unlocked && p.pool.All(c => c.available)));
        Assert.Equal(4, PlayerPrefs.GetInt("unlockedCars"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void C6_traffic_moves_honks_once_and_is_removed_once_passed()
    {
        CarScene s = CarScene.Build();
        Loop.Frames(2);
        s.start.startGame();
        Loop.Run(2f);
        float z = s.player.transform.position.z;
        // The first traffic car spawns 40 ahead in the right lane and moves +z at 10; it honks
        // within 8 and is removed once 20 away. The oncoming car spawns 80 ahead, moves -z at 10
        // and removes itself after 2.5 s.
        GameObject traffic = CarScene.Traffic(new Vector3(CarScene.RightLane, 0f, z + 40f), "Enemy", 10f);
        GameObject honkSign = new GameObject("HonkSign");
        honkSign.SetActive(false);
        honkSign.transform.SetParent(traffic.transform);
        honkToPlayer honk = traffic.AddComponent<honkToPlayer>();
        honk.honk_distance = 8f;
        honk.honkSound = new AudioClip("honk", 5f);
        honk.honkObject = honkSign;
        honk.honkObjectTime = 0.5f;
        traffic.AddComponent<selfdestroyWhenCarIsAway>().distanceToSelfdestroy = 20f;
        GameObject oncoming = CarScene.Traffic(new Vector3(CarScene.RightLane, 0f, z + 80f), "Enemy", 10f);
        oncoming.GetComponent<moveScriptXYZ>().direction = new Vector3(0f, 0f, -1f);
        oncoming.AddComponent<selfdestroyAfterTime>().timeToSelfDestroy = 2.5f;

        Loop.Run(1f);
        // After 1 s the cars are at 40 + 10 = 50 and 80 - 10 = 70 past the spawn z. The player at
        // about 30 has closed the first gap from 40 to about 20, so no honk has played yet.
        Assert.Equal(z + 50f, traffic.transform.position.z, 0);
        Assert.Equal(z + 70f, oncoming.transform.position.z, 0);
        Assert.False(honkSign.activeSelf);
        Assert.Equal(0, Named("One shot audio"));
        Loop.Run(1f);
        Assert.True(honkSign.activeSelf);                    // the player came near
        Assert.Equal(1, Named("One shot audio"));
        // 0.6 s later the 0.5 s sign time has passed, and at 2.6 s the oncoming car is past its
        // 2.5 s.
        Loop.Run(0.6f);
        Assert.False(honkSign.activeSelf);
        Assert.True(oncoming == null);                       // its time ran out
        Assert.True(traffic != null);
        // A second later the player is more than 20 past the traffic car, so it is gone, and the
        // honk clip has played only once.
        Loop.Run(1f);
        Assert.True(traffic == null);                        // left behind by 20
        Assert.Equal(1, Named("One shot audio"));            // one honk only
        Assert.Empty(Loop.Errors);
    }
}
