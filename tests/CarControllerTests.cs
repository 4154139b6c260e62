/*
 * Puts each car controller on a bare car in an otherwise empty scene and steers it with Scene0's
 * taps and waits, checking distances, headings and the fall at a wall. The tests share the static
 * scene, clock and input, so they run one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Job 14: the earlier car controllers, each on a car of its own in an empty scene.
public class CarControllerTests
{
    /// <summary>
    /// Loading the empty scene 1 destroys whatever earlier tests left; AddComponent has already run
    /// the script's Awake before its GameObject fields are given new child parts.
    /// </summary>
    static T Car<T>() where T : MonoBehaviour, new()
    {
        SceneManager.scenes[1] = () => { };
        SceneManager.LoadScene(1);
        var car = new GameObject("Car");
        var script = car.AddComponent<T>();
        foreach (var part in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            var made = new GameObject(part.Name);
            made.transform.parent = car.transform;
            part.SetValue(script, made);
        }
        return script;
    }

    [Fact]
    public void NewPlayerScriptTurnsItsChassisRightThenBackAndFallsAtAWall()
    {
        var car = Car<NewPlayerScript>();
        Scene0.Wait(1);
        // 5 units in 50 frames means 5 units a second; the same rate gives x + 5 after the turn.
        Assert.Equal(5, car.transform.position.z, 1);
        Scene0.Tap();
        Scene0.Wait(4);
        Assert.Equal(90, car.chasis.transform.eulerAngles.y, 1);
        var x = car.transform.position.x;
        Scene0.Wait(1);
        Assert.Equal(x + 5, car.transform.position.x, 1);
        Scene0.Tap();
        Scene0.Wait(4);
        Assert.Equal(0, car.chasis.transform.eulerAngles.y, 1);

        // The two unit boxes start 2 apart, so about 0.2 s of driving brings them into contact,
        // and the rest of the half second of gravity drops y by about 0.44.
        var body = car.gameObject.AddComponent<Rigidbody>();
        body.isKinematic = true;
        car.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        var wall = new GameObject("Wall") { tag = "Wall" };
        wall.transform.position = car.transform.position + new Vector3(0, 0, 2);
        wall.AddComponent<BoxCollider>();
        Scene0.Wait(0.5f);
        Assert.True(body.useGravity && !body.isKinematic && !car.GetComponent<BoxCollider>().isTrigger);
        Assert.True(car.transform.position.y < 0);
    }

    [Fact]
    public void NewPlayerScript1DriftsToItsRightAngleThenToItsLeftAngle()
    {
        var car = Car<NewPlayerScript1>();
        car.rotationAngleRight = 90;
        car.rotationAngleLeft = 0;
        Scene0.Wait(1);
        Assert.Equal(8, car.transform.position.z, 1);
        Scene0.Tap();
        // The heading is checked after the tap's single frame, so the turn is immediate.
        Assert.Equal(90, car.transform.eulerAngles.y, 1);
        var x = car.transform.position.x;
        Scene0.Wait(1);
        Assert.Equal(x + 8, car.transform.position.x, 1);
        Scene0.Tap();
        Assert.Equal(0, car.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void NewPlayerScript2CurvesToFiveRightTenOnThenDrivesOn()
    {
        var car = Car<NewPlayerScript2>();
        Scene0.Wait(1);
        Scene0.Tap();
        var end = car.targetRotationFP;
        // Vector3 == tolerates tiny float error, so the end point need not be exact.
        Assert.True(end == new Vector3(5, 0, 18));
        Scene0.Wait(1.1f);
        Assert.False(car.startRotation);
        Assert.True(car.transform.position.x > end.x);
        Scene0.Tap();
        Scene0.Wait(0.3f);
        Assert.InRange(car.transform.position.z, 20, 27);
    }

    [Fact]
    public void NewPlayerScript3TurnsPastTenDegreesAndLeansItsBase()
    {
        var car = Car<NewPlayerScript3>();
        Scene0.Tap();
        Scene0.Wait(2);
        Assert.False(car.isRotating);
        Assert.InRange(car.transform.eulerAngles.y, 10, 10.5f);
        Assert.True(car.chasis.transform.localEulerAngles.z > 0);
        Assert.True(car.transform.position.x > 0);
        Scene0.Tap();
        Scene0.Wait(2);
        Assert.InRange(car.transform.eulerAngles.y, 20, 21);
    }
}
