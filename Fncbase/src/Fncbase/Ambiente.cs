namespace Fncbase
{
    public class Ambiente
    {
        public static bool IsDebug
        {
            get
            {
#if DEBUG
		    return true;
#else
                return false;
#endif
            }
        }

        public static bool IsStg
        {
            get
            {
#if STG
                return true;
#else
                return false;
#endif
            }
        }

        public static bool IsProd
        {
            get
            {
#if PROD
                return true;
#else
                return false;
#endif
            }
        }

        public static bool IsDev
        {
            get
            {
#if DEV
                return true;
#else
                return false;
#endif
            }
        }

        public static string AmbienteSufixo()
        {
            if (IsDev)
                return "_dev";

            if (IsStg)
                return "_stg";

            return "";
        }


    }

}
