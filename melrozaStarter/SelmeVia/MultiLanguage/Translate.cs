/*
 * Looks up localized strings from embedded resources and falls back to a text the caller supplies.
 * CreateResourceManager builds an MLResourceManager over this assembly. GetRMString reads a key's
 * ".Text" entry through any ResourceManager and returns the caller's default when the entry is
 * missing or empty, or when the lookup throws. With an MLResourceManager, that lookup follows
 * CurrentCulture.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace SelmeVia.MultiLanguage
{
    public class Translate
    {
        /// <summary>
        /// リソースマネージャを作成する
        /// Create resource manager
        /// </summary>
        /// <param name="defaultNamespace">デフォルトの名前空間（普通はconstructor.DefaultNamespace）</param>
        /// <param name="resourceName">リソースファイル名</param>
        /// <returns>リソースマネージャ</returns>
        public static MLResourceManager CreateResourceManager(string defaultNamespace, string resourceName)
        {
            // The base name joins namespace and resource with a dot, e.g. "App" and "Form1" give
            // "App.Form1"; GetExecutingAssembly is the assembly holding this code, so the
            // resources must be embedded there.
            return new MLResourceManager(defaultNamespace + "." + resourceName, Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// 任意のリソースマネージャから文字列を得る
        /// ダイアログの場合、各コントロールのプロパティは xxx.PropertyName の形で登録されているので
        /// （例: Button1.Text を button1 として登録するなど）各コントロールのTextをリソースから得るには
        ///  GetRMString(rm, "button1", "Original Text")
        /// のように使用する。
        /// 
        /// rsをstaticにして使う場合は
        /// public static string rsCancelCaption 
        /// {
        ///     get {return SelmeVia.MultiLanguage.Translate.GetRMString(rm, "rsCancelCaption", "Cancel"); }
        /// }
        /// のようになる。
        /// </summary>
        /// <param name="rm">リソースマネージャ</param>
        /// <param name="stringName">リソースのキー</param>
        /// <param name="defaultValue">リソースからの結果が非常時、空文字の場合の初期値</param>
        public static string GetRMString(ResourceManager rm, string stringName, string defaultValue)
        {
            try // 文字列が見つからなかったりした場合は初期値を使用する
            {
                // The key gets ".Text" appended, so "button1" reads the entry "button1.Text".
                string rmString = rm.GetString(stringName + ".Text");
                if (rmString == null || rmString == "")
                {
                    return defaultValue;
                }
                return rmString;
            }
            catch
            {
                // Any failure, such as a null rm or a missing resource set, yields the default
                // instead of propagating to the caller.
                return defaultValue;
            }
        }

    }

    /// <summary>
    /// リソースマネージャのCurrentCultureを書き換えないクラス
    /// </summary>
    public class MLResourceManager : ResourceManager
    {
        #region コンストラクタ

        public MLResourceManager()
            : base()
        {
        }

        public MLResourceManager(Type tp)
            : base(tp)
        {
        }

        public MLResourceManager(string str, Assembly ass)
            : base(str, ass)
        {
        }

        public MLResourceManager(string str, Assembly ass, Type tp)
            : base(str, ass, tp)
        {
        }

        #endregion


        public override string GetString(string name)
        {
            // The base single-argument GetString looks up by CurrentUICulture; passing
            // CurrentCulture here makes lookups follow the formatting culture instead.
            return base.GetString(name, CultureInfo.CurrentCulture);
        }


    }
}
