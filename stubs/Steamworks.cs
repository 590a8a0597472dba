// Stand-in for Steamworks, not Steam: lobbies in this one process, whose user is this machine's user.
namespace Steamworks
{
using System.Collections.Generic;
using System.Threading.Tasks;
using Steamworks.Data;

public enum RoomEnter
{
	Success = 1,
	NotAllowed = 3,
	Full = 4,
}

public record struct Friend(string Name);

public static class SteamClient
{
	// Leaves every lobby: with no member left, each is gone.
	public static void Shutdown() => SteamMatchmaking.lobbies.Clear();
}

public static class SteamMatchmaking
{
	internal static readonly List<Lobby> lobbies = new List<Lobby>();

	public static Task<Lobby?> CreateLobbyAsync(int maxMembers)
	{
		// Ids run 1, 2, … in creation order, and the creator is the lone member; Steam assigns its
		// own 64-bit lobby ids.
		lobbies.Add(new Lobby((ulong)lobbies.Count + 1, maxMembers));
		return Task.FromResult<Lobby?>(lobbies[^1]);
	}
}
}

namespace Steamworks.Data
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public struct Lobby
{
	private readonly Dictionary<string, string> data = new Dictionary<string, string>();

	private readonly List<string> members = new List<string> { Environment.UserName };

	// Public, joinable.
	internal readonly bool[] flags = new bool[2];

	internal Lobby(ulong id, int maxMembers)
	{
		Id = id;
		MaxMembers = maxMembers;
	}

	public ulong Id { get; }

	public int MaxMembers { get; }

	public int MemberCount => members.Count;

	public Friend Owner => new Friend(members[0]);

	public string GetData(string key) => data.GetValueOrDefault(key, "");

	public void SetData(string key, string value) => data[key] = value;

	public void SetPublic() => flags[0] = true;

	public void SetPrivate() => flags[0] = false;

	public void SetJoinable(bool joinable) => flags[1] = joinable;

	public Task<RoomEnter> Join()
	{
		RoomEnter result = !flags[1] ? RoomEnter.NotAllowed : MemberCount >= MaxMembers ? RoomEnter.Full : RoomEnter.Success;
		if (result == RoomEnter.Success)
			members.Add(Environment.UserName);
		return Task.FromResult(result);
	}
}

public struct LobbyQuery
{
	private int? maxResults;

	public LobbyQuery WithMaxResults(int max)
	{
		maxResults = max;
		return this;
	}

	// The public, joinable lobbies; null when there is none, as the library answers.
	public Task<Lobby[]> RequestAsync()
	{
		Lobby[] found = SteamMatchmaking.lobbies.Where(lobby => lobby.flags.All(flag => flag)).Take(maxResults ?? int.MaxValue).ToArray();
		return Task.FromResult(found.Length > 0 ? found : null);
	}
}
}
