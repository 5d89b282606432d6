// Stands in for SQLiteKit's SQLiteAsync (Asset Store plug-in): SQLiteManager only creates it; the game's own database is UnityLibs.Database.
public class SQLiteAsync {
}
