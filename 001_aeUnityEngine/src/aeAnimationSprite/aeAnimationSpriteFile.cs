using UnityEngine;

namespace aeAnimationSprite {
    public class aeAnimationSpriteFile {

        //格納ファイルリストから、
        //指定のファイル名のデータを取り出す。
        public static aeAnimationSpriteData GetFileData(string file_name) {
            for (int i = 0; i < m_files.Length; i++) {
                if (m_files[i].GetFileName() == file_name) {
                    return m_files[i];//もっていってー
                }
            }
            aeDebug.Warning(new object[] {string.Format("Not found file：{0}", file_name)}); //みつかりませんでしたー
            return null;
        }

        //配置ファイルを名前から決める主に２つの関数
        //////////////////////////////////////////////////////////////////////////
        // 格納自体はここにします。
        // type, file_name, path, priority, pause_level, speed_rate, play_speed, position, angle, scale, life, camera, auto_delete
        //  type:キャッシュ格納時の属性。0=MASTERキャッシュ、1=WORLDキャッシュ、2=LEVELキャッシュ
        //       このスクリプトは「アニメーションスプライト」なので、1にしておくと安心。
        //  file_name : aeResource.Load完了通知用オブジェクトの名前兼用
        //  path : リソースフォルダ以下から始まる公開用のリソースパス
        //  priority : 優先度
        //　pos : 座標
        //　ang : 回転
        //  life : 寿命（位置づけ的に、タイムアウト。正数：数値時間である。０：完了条件・非０：指定時間経過タイムアウト　負数：管理外）
        //  camera : カメラタグ
        ////////////////////////////////////////////////////////////////////////////
        private static aeAnimationSpriteData[] m_files = {
        };
    }
}
