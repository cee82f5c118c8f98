// The game's DataTables; the persistent ones go into the save game.
public class GameDataMgr
{
	public static DataMgr dataMgr = new DataMgr();
}
