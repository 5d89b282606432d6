/*
 * Maps an enemy's stats, placement and drops to the enemy table, with id as the primary key and
 * every column TEXT. serialize writes the three enum fields as their numbers, numeric stats as
 * decimal strings and Name as base64. parse reverses this with long.Parse and enum casts, and
 * decode then turns Name into plain text, so decode must follow parse. Of the growth properties
 * only SkillUpCount has a column; Experience, HpAddition, AttackAddition and DefenceAddition are
 * not written or read by these methods and keep whatever value is set in memory.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;
namespace Dalledex.Model
{
	public class Enemy : ModelBase
	{
		public Enemy ()
        {
        }

        /// <summary>
        /// テーブル名.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get { return "enemy"; }
        }
		
		#region カラム.
		public string Id {get; set;}
		public string MonsterId { get; set; }
		public string MonsterModelId { get; set; }
		public gv.MonsterType Type {get; set;}
		public string Name {get; set;}
		public long Tribe {get; set;}
		public long Level {get; set;}
		public long Hp {get; set;}
		public long Attack {get; set;}
		public long Defence {get; set;}
		public long Element {get; set;}
		public string EnemyId {get; set;}
		public long PopWave {get; set;}
		public long PopIndex {get; set;}
		public gv.EnemyType EnemyType {get; set;}
		public long DropExperience {get; set;}
		public long DropCoin {get; set;}
		public gv.DropType DropType {get; set;}
	
		#region 計算成長用
		/// <summary>
		/// SkillUpCount is the only property in this group that setSchema, serialize and parse
		/// handle.
		/// </summary>
		public long SkillUpCount {get; set;}
		public long Experience {get; set;}
		public long HpAddition {get; set;}
		public long AttackAddition {get; set;}
		public long DefenceAddition {get; set;}
		#endregion
		
		#endregion
		
		#region ModelBase実装.
		
		#region スキーマの実装.
		/// <summary>
		/// スキーマの実装.
		/// </summary>
		/// <param name="param">Param.</param>
		protected override void setSchema (List<Schema> param)
		{
			// The column names here match the ones used in serialize and parse. If parse reads a
			// name that is missing from a row, the dictionary lookup throws.
			List<Schema> schemas = new List<Schema> ();
			schemas.Add (new Schema ("TEXT", "id", new Schema.Attribute[] {
				Schema.Attribute.PRIMARY_KEY
			}));
			schemas.Add (new Schema ("TEXT", "monster_id"));
			schemas.Add (new Schema ("TEXT", "monster_model_id"));
			schemas.Add (new Schema ("TEXT", "type"));
			schemas.Add (new Schema ("TEXT", "name"));
			schemas.Add (new Schema ("TEXT", "tribe"));
			schemas.Add (new Schema ("TEXT", "level"));
			schemas.Add (new Schema ("TEXT", "hp"));
			schemas.Add (new Schema ("TEXT", "attack"));
			schemas.Add (new Schema ("TEXT", "defence"));
			schemas.Add (new Schema ("TEXT", "element"));
			schemas.Add (new Schema ("TEXT", "enemy_id"));
			schemas.Add (new Schema ("TEXT", "pop_wave"));
			schemas.Add (new Schema ("TEXT", "pop_index"));
			schemas.Add (new Schema ("TEXT", "enemy_type"));
			schemas.Add (new Schema ("TEXT", "drop_experience"));
			schemas.Add (new Schema ("TEXT", "drop_coin"));
			schemas.Add (new Schema ("TEXT", "drop_type"));
			schemas.Add (new Schema ("TEXT", "skill_up_count"));
			
			base.setSchema (schemas);
		}
		
		#endregion
		
		#region DBへの変換.
		
		/// <summary>
		/// DBへの変換.
		/// </summary>
		/// <returns>The serialize.</returns>
		public override List<Column> serialize ()
		{
			List<Column> col = new List<Column> ();
			col.Add (new Column ("id", Id));
			col.Add (new Column ("monster_id", MonsterId));
			col.Add (new Column ("monster_model_id", MonsterModelId));
			col.Add (new Column ("type", ((long)Type).ToString ()));
			// Name.ToString and EnemyId.ToString below throw NullReferenceException when the
			// property is null, so both must be set before saving.
			col.Add (new Column ("name", encodeBase64 (Name.ToString())));
			col.Add (new Column ("tribe", Tribe.ToString ()));
			col.Add (new Column ("level", Level.ToString ()));
			col.Add (new Column ("hp", Hp.ToString ()));
			col.Add (new Column ("attack", Attack.ToString ()));
			col.Add (new Column ("defence", Defence.ToString ()));
			col.Add (new Column ("element", Element.ToString ()));
			col.Add (new Column ("enemy_id", EnemyId.ToString ()));
			col.Add (new Column ("pop_wave", PopWave.ToString ()));
			col.Add (new Column ("pop_index", PopIndex.ToString ()));
			// EnemyType and DropType are stored as their underlying numbers, the same way as Type,
			// so a value of 3 becomes "3".
			col.Add (new Column ("enemy_type", ((long)EnemyType).ToString ()));
			col.Add (new Column ("drop_experience", DropExperience.ToString ()));
			col.Add (new Column ("drop_coin", DropCoin.ToString ()));
			col.Add (new Column ("drop_type", ((long)DropType).ToString ()));
			col.Add (new Column ("skill_up_count", SkillUpCount.ToString ()));
			
			return base.serialize (col);
		}
		
		#endregion
		
		#region DBのデータの変換.
		
		/// <summary>
		/// DBのデータの変換.
		/// </summary>
		/// <param name="param">Record.</param>
		public override void parse (Dictionary<string, object> param)
		{
			// checkDelete sees the raw row before any field is assigned.
			base.checkDelete (param);
			Id = param ["id"].ToString ();
			MonsterId = param ["monster_id"].ToString ();
			MonsterModelId = param ["monster_model_id"].ToString ();
			// Casting the parsed long to the enum keeps any number, including values the enum does
			// not define.
			Type = (gv.MonsterType)long.Parse (param ["type"].ToString ());
			// Name stays base64 encoded until decode runs.
			Name = param ["name"].ToString ();
			Tribe = long.Parse (param ["tribe"].ToString ());
			Level = long.Parse (param ["level"].ToString ());
			Hp = long.Parse (param ["hp"].ToString ());
			Attack = long.Parse (param ["attack"].ToString ());
			Defence = long.Parse (param ["defence"].ToString ());
			Element = long.Parse (param ["element"].ToString ());
			EnemyId = param ["enemy_id"].ToString ();
			PopWave = long.Parse (param ["pop_wave"].ToString ());
			PopIndex = long.Parse (param ["pop_index"].ToString ());
			EnemyType = (gv.EnemyType)long.Parse (param ["enemy_type"].ToString ());
			DropExperience = long.Parse (param ["drop_experience"].ToString ());
			DropCoin = long.Parse (param ["drop_coin"].ToString ());
			DropType = (gv.DropType)long.Parse (param ["drop_type"].ToString ());
			SkillUpCount = long.Parse (param ["skill_up_count"].ToString ());
		}
		
		#endregion
		
		#region 復号化.
		
		public override void decode ()
		{
			this.Name = decodeBase64 (Name);
		}
		
		#endregion
		
		#endregion
	}
}
