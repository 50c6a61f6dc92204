/*
 * Declares writes for tracking configs, dictionaries and dictionary values. Configs use long keys,
 * while dictionaries and their values use int keys, matching each Create's return type.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface ITrackBL {
		long CreateConfig(TrackCfg obj);
		void UpdateConfig(TrackCfg obj);
		void DeleteConfig(long cfgID);

		int CreateDict(TrackDict obj);
		void UpdateDict(TrackDict obj);
		void DeleteDict(int dictID);

		int CreateDictValue(TrackDictValue obj);
		void UpdateDictValue(TrackDictValue obj);
		void DeleteDictValue(int dictValueID);
	}
}
