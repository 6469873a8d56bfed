using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

// A second game client in this process, as a second phone beside the first: the game keeps its client's state in
// statics, so one copy of the game holds one client. This loads another copy of the game, of the engine stand-in it
// runs on and of the host's part, in a load context of its own. It shares this process's game server stand-in and
// reaches the PvP server (the first copy's) over uLink. Frames run in both copies in turn.
public sealed class SecondClient
{
	private sealed class Context : AssemblyLoadContext
	{
		// The game, the engine stand-in (with uLink) and the host's part are the copy's own; the rest is shared.
		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name == "Assembly-CSharp" || name.Name == "Stubs" || name.Name == "Example")
				return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
			return null;
		}
	}

	private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	private readonly Assembly[] m_Assemblies;

	public SecondClient()
	{
		Context context = new Context();
		m_Assemblies = new[] { "Example", "Assembly-CSharp", "Stubs" }.Select(n => context.LoadFromAssemblyName(new AssemblyName(n))).ToArray();
		Set("Game", "Server", Game.StartServer());
		Set("PvPServerHost", "RunsServer", false);
		Set("UnityEngine.Host", "EchoLogs", false);
	}

	// The copy's static member (a property or a field) of the type named.
	public dynamic Get(string typeName, string member)
	{
		Type type = Find(typeName);
		PropertyInfo property = type.GetProperty(member, Statics);
		return property != null ? property.GetValue(null) : type.GetField(member, Statics).GetValue(null);
	}

	public void Set(string typeName, string member, object value)
	{
		Type type = Find(typeName);
		PropertyInfo property = type.GetProperty(member, Statics);
		if (property != null)
			property.SetValue(null, value);
		else
			type.GetField(member, Statics).SetValue(null, value);
	}

	// Calls the copy's static method of the type named.
	public dynamic Call(string typeName, string method, params object[] args)
	{
		return Find(typeName).GetMethod(method, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
	}

	public string LoadedLevel
	{
		get { return Get("UnityEngine.Application", "loadedLevelName"); }
	}

	// Runs a frame in this process's copy, then one in the second's, until the condition holds (false if it never did).
	public bool RunUntil(Func<bool> condition, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition())
				return true;
			UnityEngine.Host.RunFrame();
			Call("UnityEngine.Host", "RunFrame");
		}
		return condition();
	}

	public void RunFrames(int n)
	{
		RunUntil(() => false, n);
	}

	private Type Find(string typeName)
	{
		foreach (Assembly assembly in m_Assemblies)
		{
			Type type = assembly.GetType(typeName);
			if (type != null)
				return type;
		}
		throw new ArgumentException("no type " + typeName + " in the second client");
	}
}
