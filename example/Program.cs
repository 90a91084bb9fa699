// Plays the engine's part, and no more: it starts the package, builds a scene as loading one would,
// raises sceneLoaded, then copies the Player and destroys the copy. Only the game's scripts and
// services below are the example's own; every binding, provision and injection is done by the package.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mosaic.Feather.Runtime.Abstractions.Dependency;
using Mosaic.Feather.Runtime.DependencyInjection.Abstractions.Attributes;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Injection;
using Mosaic.Feather.Runtime.DependencyInjection.Attributes.Provision;
using Mosaic.Feather.Runtime.DependencyInjection.Behaviours;
using Mosaic.Feather.Runtime.DependencyInjection.Factory;
using Mosaic.Feather.Runtime.DependencyLocation;
using Mosaic.Feather.Runtime.Helpers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// The package's [RuntimeInitializeOnLoadMethod] methods, every AfterAssembliesLoaded one first.
var initializers = typeof(FeatherDL).Assembly.GetTypes()
    .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
    .Select(method => (method, attribute: method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
    .Where(initializer => initializer.attribute != null)
    .OrderBy(initializer => initializer.attribute.loadType);
foreach (var (method, _) in initializers)
    method.Invoke(null, null);

// The scene: its bucket, the Player, then the handler, whose Awake finds the scripts already there.
Scene scene = SceneManager.CreateScene("Level");
SceneManager.SetActiveScene(scene);
new GameObject("Scene Bucket").AddComponent<SceneBucketCreator>();
var player = new GameObject("Player");
player.AddComponent<GameObjectBucketCreator>();
player.AddComponent<Armoury>();
var hero = player.AddComponent<Hero>();
new GameObject("Dependencies").AddComponent<SceneDependencyHandler>();
SceneManager.sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
hero.Print();

var copy = FeatherObjects.Instantiate(player);
copy.GetComponentsInChildren<Hero>(true)[0].Print();

Object.Destroy(copy);
try
{
    FeatherDL.Resolve<IWeapon>().FromBucket(copy).Resolve();
}
catch (KeyNotFoundException exception)
{
    Console.WriteLine($"After Destroy: {exception.Message}");
}

public interface IWeapon : IDependency
{
    string Name { get; }
}

public interface IScoreBoard : IDependency
{
    string Name { get; }
}

public class Weapon : IWeapon
{
    public Weapon(string name) => Name = name;
    public string Name { get; }
}

public class ScoreBoard : IScoreBoard
{
    public ScoreBoard(string name) => Name = name;
    public string Name { get; }
}

/// <summary>
/// Provides a weapon into its GameObject's bucket and a score board into the scene's.
/// </summary>
public class Armoury : MonoBehaviour
{
    [Provide(BucketMode.GameObject)]
    private IWeapon ProvideWeapon() => new Weapon($"sword of {gameObject.name}");

    [Provide(BucketMode.Scene)]
    private IScoreBoard ProvideScoreBoard() => new ScoreBoard($"score board of {gameObject.scene.name}");
}

public class Hero : MonoBehaviour
{
    [Inject] private IWeapon _weapon;
    [Inject(BucketMode.Scene)] private IScoreBoard _scoreBoard;
    [InjectAll] private List<IWeapon> _allWeapons;

    public void Print() => Console.WriteLine(
        $"{gameObject.name}: weapon '{_weapon?.Name}', '{_scoreBoard?.Name}', all weapons: [{string.Join(", ", _allWeapons?.Select(weapon => weapon.Name) ?? [])}]");
}
