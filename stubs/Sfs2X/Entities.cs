// Stand-in for the game server's client library: a user and a room as the
// client sees them.
namespace Sfs2X.Entities
{
	public class User
	{
		public int Id { get; private set; }
		public string Name { get; private set; }

		public User (int id, string name)
		{
			Id = id;
			Name = name;
		}
	}

	public class Room
	{
		public string Name { get; private set; }

		public Room (string name)
		{
			Name = name;
		}
	}
}
