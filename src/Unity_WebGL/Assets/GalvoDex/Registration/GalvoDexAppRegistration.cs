/*
 * Drives a sign-up flow that moves through three panels: age choice, parent notice and the
 * registration form. Button handlers call RegistrationPanelController to show one panel and hide
 * the others. RegisterWrapper starts the Register coroutine, which reads the form, validates it
 * and sends a GET request with URL-escaped fields. On success it logs the user in through the app
 * controller's login component. Shared state is the checkbox flags, the test-mode flag and the
 * in-progress guard, and the country picker coroutines hide and restore native edit boxes around
 * the picker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using LitJson;
using NativeEdit;
using Boo.Lang.Runtime;

[Serializable]
public class GalvoDexAppRegistration : MonoBehaviour {
    /// <summary>
    /// When true, Register skips waiting for the response and goes straight to login;
    /// TestModeToggle flips it at runtime.
    /// </summary>
    public bool testMode = false;
    public GameObject agePanel;
    public GameObject registrationPanel;
    public GameObject parentPanel;
    public GameObject notificationPanel;

    /// <summary>
    /// Ensures the country picker setup and location lookup run once per component.
    /// RegistrationPanelController clears it on its first call, which happens from Awake via
    /// InitRegistration.
    /// </summary>
    bool getCountrylistFromApi = true;

    GalvoDexAppController appController;

    /// <summary>
    /// Set by Over16Button and Under16.
    /// </summary>
    bool over16;
    /// <summary>
    /// Newsletter and profiling are flipped by Checkbox and read in Register, where each adds an
    /// extra "=true" query parameter when set.
    /// </summary>
    bool newsletter;
    bool profiling;

    Text errorText;
    GUIStyle style;

    /// <summary>
    /// Re-entry guard for RegisterWrapper. Register clears it when its coroutine body finishes,
    /// which can include the network wait.
    /// </summary>
    public bool registrationInProgress = false;

    /// <summary>
    /// The error text and its style are looked up before InitRegistration runs, because
    /// InitRegistration writes to errorText.
    /// </summary>
    public virtual void Awake() {
        appController = GetComponent<GalvoDexAppController>();

        errorText = m3DStatic.FindObject(gameObject, "register_error").GetComponent<Text>();
        style = m3DStatic.GetDefaultStyle(errorText);
        InitRegistration();
    }

    /// <summary>
    /// Each call inverts the named flag, so the flags follow the checkbox only while every click
    /// reaches this method exactly once. Any other string is ignored.
    /// </summary>
    public virtual void Checkbox(string s) {
        if (s == "newsletter")      newsletter = !newsletter;
        else if (s == "profiling")  profiling = !profiling;
    }

    /// <summary>
    /// Resets the view to the age panel, clears and hides the error message and its parent, and
    /// restores the notification panel's default color.
    /// </summary>
    public virtual void InitRegistration() {
        RegistrationPanelController("AgePanel");
        // Hibaposztó elem kikapcsolása
        errorText.transform.parent.gameObject.SetActive(false);
        errorText.text = string.Empty;
        // Hibaposztó üzenetkiíró kikapcsolása
        errorText.gameObject.SetActive(false);

        // Kliens értesítő elem színezése
        notificationPanel.GetComponent<Image>().color = new Color32(181, 181, 181, 255);
    }

    public virtual void RegistrationPanelEntry() {
        InitRegistration();

        appController.panelController.PanelTransitionByName("Register");
    }

    /// <summary>
    /// The email and password native boxes are disabled before the panel changes. The target is
    /// "Login" when that panel is in the controller's queue, otherwise "Register".
    /// </summary>
    public virtual void RegistrationBack() {
        m3DStatic.FindObject(gameObject, "REmail").GetComponent<NativeEditBox>().OnDisable();
        m3DStatic.FindObject(gameObject, "RPassword").GetComponent<NativeEditBox>().OnDisable();

        if (appController.panelController.IsPanelInQueue("Login"))
            appController.panelController.PanelTransitionByName("Login");
        else
            appController.panelController.PanelTransitionByName("Register");
    }

    public virtual void AgePanelBack() {
        appController.panelController.PanelTransitionByName("Register");
    }

    public virtual void ParentPanelBack() {
        RegistrationPanelController("AgePanel");
    }

    // Regisztrációs panel mozgatása s irányába
    public virtual void RegistrationPanelController(string s) {
        // Régiók és Megyék listaelemeinek feltöltése
        if (getCountrylistFromApi) {
            getCountrylistFromApi = false;
            gameObject.GetComponent<GalvoDexAppCountry>().SetupCountryPicker();
            StartCoroutine(((GalvoDexAppLocationServices)FindObjectOfType(typeof(GalvoDexAppLocationServices))).GetLocation());
        }

        // On the age and parent branches the form is moved to x = 10000 and deactivated. The
        // "Registration" branch moves it back to x = 0.
        if (s == "AgePanel") {
            agePanel.SetActive(true);
            parentPanel.SetActive(false);
            float moveValue = 10000;
            Vector3 temp = registrationPanel.transform.localPosition;
            temp.x = moveValue;
            registrationPanel.transform.localPosition = temp;
            registrationPanel.SetActive(false);
        } else if (s == "Registration") {
            agePanel.SetActive(false);
            parentPanel.SetActive(false);
            float moveValue = 0;
            Vector3 temp = registrationPanel.transform.localPosition;
            temp.x = moveValue;
            registrationPanel.transform.localPosition = temp;
            registrationPanel.SetActive(true);
            // Entering the form clears all three input fields and scrolls the picker to the top
            // with zero vertical velocity. It also turns off every Toggle found in the scene, not
            // only those on this panel.
            m3DStatic.FindObject(gameObject, "RPassword").GetComponent<NativeEditBox>().RefreshContentType();
            m3DStatic.FindObject(gameObject, "REmail").GetComponent<InputField>().text = string.Empty;
            m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().text = string.Empty;
            m3DStatic.FindObject(gameObject, "RName").GetComponent<InputField>().text = string.Empty;

            GameObject scrollRect = m3DStatic.FindObject(gameObject, "Picker Scroll");
            if (scrollRect) {
                scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                float dragSpeed = 0;
                Vector2 tempSpeed = scrollRect.GetComponent<ScrollRect>().velocity;
                tempSpeed.y = dragSpeed;
                scrollRect.GetComponent<ScrollRect>().velocity = tempSpeed;
            }

            // Checkbox-ok kikapcsolása
            Toggle[] toggle = (Toggle[])FindObjectsOfType(typeof(Toggle));
            foreach (Toggle t in toggle)
                t.isOn = false;
        } else if (s == "ParentPanel") {
            agePanel.SetActive(false);
            parentPanel.SetActive(true);
            float moveValue = 10000;
            Vector3 temp = registrationPanel.transform.localPosition;
            temp.x = moveValue;
            registrationPanel.transform.localPosition = temp;
            registrationPanel.SetActive(false);
        }
    }

    public virtual void Over16Button() {
        // Továbblépés a regisztráció maradék adatainak megadásához
        over16 = true;
        RegistrationPanelController("Registration");
    }

    public virtual void Under16() {
        // Továbblépés a szülő megkérése után
        over16 = false;
        RegistrationPanelController("ParentPanel");
    }

    /// <summary>
    /// A second call while a registration is running does nothing, so repeated button presses start
    /// only one Register coroutine.
    /// </summary>
    public virtual void RegisterWrapper() {
        if (!registrationInProgress) {
            registrationInProgress = true;
            StartCoroutine(Register ());
        }
    }

    // Regisztráció végrehajtása
    public virtual IEnumerator Register() {

        // Hibaposztó elem kikapcsolása
        if (errorText.transform.gameObject.activeInHierarchy)
            errorText.transform.gameObject.SetActive(false);

        // The native edit box text is copied into the Unity InputFields first, because the values
        // below are read from the InputFields.
        m3DStatic.FindObject(gameObject, "REmail").GetComponent<NativeEditBox>().SetInputTextFromNative();
        m3DStatic.FindObject(gameObject, "RPassword").GetComponent<NativeEditBox>().SetInputTextFromNative();
        m3DStatic.FindObject(gameObject, "RName").GetComponent<NativeEditBox>().SetInputTextFromNative();

        string _email    = m3DStatic.FindObject(gameObject, "REmail").GetComponent<InputField>().text;
        string _password = m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().text;
        string _name     = m3DStatic.FindObject(gameObject, "RName").GetComponent<InputField>().text;
        string[] validationResults = ValidateRegister(_email, _password, _name);
        // An empty array means every check passed. The fields are cleared right after their values
        // are captured into locals.
        if (validationResults.Length == 0) {
            m3DStatic.FindObject(gameObject, "REmail").GetComponent<InputField>().text = string.Empty;
            m3DStatic.FindObject(gameObject, "RPassword").GetComponent<InputField>().text = string.Empty;
            m3DStatic.FindObject(gameObject, "RName").GetComponent<InputField>().text = string.Empty;
            // Kliens értesítő elem színezése
            notificationPanel.GetComponent<Image>().color = new Color32(181, 181, 181, 255);

            // Ha az üzenet mező aktív akkor lekapcsolás
            if (errorText.transform.gameObject.activeInHierarchy)
                errorText.transform.gameObject.SetActive(false);

            GameObject countryField = m3DStatic.FindObject(gameObject, "RCountryInput");
            // The country name shown in RCountryInput, set by PickerCallbackCountry, is converted
            // to a code by GalvoDexAppCountry.
            string registerCountryCode = gameObject.GetComponent<GalvoDexAppCountry>().GetCountryCode(countryField.GetComponent<Text>().text);

            // The password goes into both password parameters. The country code is appended
            // without escaping.
            string parameters  = "?reg_email=" + WWW.EscapeURL(_email) + "&reg_name=" + WWW.EscapeURL(_name) + "&reg_password=" 
                + WWW.EscapeURL(_password) + "&reg_password_conf=" + WWW.EscapeURL(_password) 
                + "&reg_site=3" + "&reg_country_id=" + registerCountryCode;

            if (newsletter)
                parameters = parameters + "&newsletter=true";

            if (profiling)
                parameters = parameters + "&profiling=true";

            string regUrl = appController.manager.CreateUrl() + "Mobile/api/register" + parameters;
            // The escaped password is masked with "***" in both log lines.
            Debug.Log(regUrl.Replace(WWW.EscapeURL(_password), "***"));
            if (regUrl.Contains(" "))
                regUrl = regUrl.Replace(" ", "+");
            // The download object is created in both modes, but only the normal mode waits for it.
            DownloadStruct responseData = RenderPlayer.downloadManager.CreateDownload(regUrl, false);

            Debug.Log("Regisztráció API hívás: " + regUrl.Replace(WWW.EscapeURL(_password), "***"));

            if (!testMode) {

                yield return StartCoroutine (responseData.WaitForDownload ());
                Debug.Log(responseData.text);

                // Login starts only when there is no error, the body is non-empty and the cleaned
                // JSON has a "loginname" key. Every other outcome shows the failure message.
                if (string.IsNullOrEmpty(responseData.error) && !kUtils.StringEmpty(responseData.text)) {
                    JsonData responseJSON = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(responseData.text));
                    if (kJson.JsonContainsKey(responseJSON, "loginname")) {
                        // LoginAfterRegistration is started, not awaited, so
                        // registrationInProgress is cleared while login is still running.
                        StartCoroutine(LoginAfterRegistration(_email, _password));
                    }
                    else {
                        RegistrationFailure();
                    }
                }
                else {
                    RegistrationFailure();
                }
            }
            else {
                Debug.Log("Teszt mód, nem történt tényleges regisztráció");
                StartCoroutine(LoginAfterRegistration(_email, _password));
            }
        } else {
            // Only the first missing field is reported, in the order name, email, then password.
            // Example: email "a@b", password "abc" and an empty name give {"Password",
            // "NeccessaryName"}. The name branch wins, and the short password only changes the
            // notification color.
            gameObject.BroadcastMessage("ActivateRegistrationButtonCallback");
            GameObject emailField    = m3DStatic.FindObject(gameObject, "REmail");
            GameObject passwordField = m3DStatic.FindObject(gameObject, "RPassword");
            GameObject nameField     = m3DStatic.FindObject(gameObject, "RName");

            if (m3DStatic.ArrayContains(validationResults, "NeccessaryName")) {
                errorText.transform.parent.gameObject.SetActive(true);
                errorText.text = appController.language.GetLanguageItem("register_neccesary", errorText);
                errorText.gameObject.SetActive(true);
                nameField.GetComponent<InputField>().ActivateInputField();
                nameField.GetComponent<NativeEditBox>().SetFocus(true);
            } else if (m3DStatic.ArrayContains(validationResults, "NecessaryEmail")) {
                errorText.transform.parent.gameObject.SetActive(true);
                errorText.text = appController.language.GetLanguageItem("register_neccesary", errorText);
                errorText.gameObject.SetActive(true);
                emailField.GetComponent<InputField>().ActivateInputField();
                emailField.GetComponent<NativeEditBox>().SetFocus(true);
            } else if (m3DStatic.ArrayContains(validationResults, "NecessaryPassword")) {
                errorText.transform.parent.gameObject.SetActive(true);
                errorText.text = appController.language.GetLanguageItem("register_neccesary", errorText);
                errorText.gameObject.SetActive(true);
                passwordField.GetComponent<InputField>().ActivateInputField();
                passwordField.GetComponent<NativeEditBox>().SetFocus(true);
            } else {
                // Hibaposztó elem kikapcsolása ha már nem hibás a kitöltés
                if (errorText.transform.gameObject.activeInHierarchy)
                    errorText.transform.parent.gameObject.SetActive(false);
            }

            // "Password" is present when the password is empty or shorter than 8 characters, and
            // it picks the notification panel color.
            if (m3DStatic.ArrayContains(validationResults, "Password"))
                notificationPanel.GetComponent<Image>().color = new Color32(195, 0, 1, 255);
            else
                // Kliens értesítő elem színezése
                notificationPanel.GetComponent<Image>().color = new Color32(181, 181, 181, 255);
        }
        registrationInProgress = false;
    }

    // Belépés regisztráció után
    public virtual IEnumerator LoginAfterRegistration(string _u, string _p) {
        StartCoroutine(appController.login.Login(_u, _p));
        yield return new WaitForSeconds(0.2f);
        appController.panelController.PanelTransitionByName("Register");
        RegistrationPanelController("AgePanel");
    }

    /// <summary>
    /// Re-enables the register button through a broadcast and shows the localized failure text.
    /// </summary>
    void RegistrationFailure() {
        gameObject.BroadcastMessage("ActivateRegistrationButtonCallback");
        errorText.transform.parent.gameObject.SetActive(true);
        errorText.text = appController.language.GetLanguageItem("register_failure", errorText);
        errorText.gameObject.SetActive(true);
    }

    // Regisztrációs adatok ellenörzése
    string[] ValidateRegister(string email, string password, string name) {
        string[] result = new string [0];

        if (string.IsNullOrEmpty (email))
            result = (string[])RuntimeServices.AddArrays(typeof(string), result, new string[] { "NecessaryEmail" });
        if (string.IsNullOrEmpty (password))
            result = (string[])RuntimeServices.AddArrays(typeof(string), result, new string[] { "NecessaryPassword"});
        if (string.IsNullOrEmpty(password) || password.Length < 8)
            result = (string[])RuntimeServices.AddArrays(typeof(string), result, new string[] {"Password" });
        if (string.IsNullOrEmpty (name))
            result = (string[])RuntimeServices.AddArrays(typeof(string), result, new string[] { "NeccessaryName" });

        return result;
    }

    // "TESZTMÓD" gomb vizuális kijelzése
    public virtual void TestModeToggle() {
        testMode = !testMode;
        if (!testMode)
            m3DStatic.FindObject(gameObject, "TestToggleButton").GetComponent<Image>().color = new Color32(206, 12, 12, 255);
        else
            m3DStatic.FindObject(gameObject, "TestToggleButton").GetComponent<Image>().color = new Color32(65, 218, 16, 255);
    }

    public virtual void CountryPicker() {
        StartCoroutine(DoCountryPicker());
    }

    /// <summary>
    /// Opens the picker with an empty list. After 0.1 s it hides every native edit box under the
    /// Register panel.
    /// </summary>
    public virtual IEnumerator DoCountryPicker() {
        string[] countryArray = new string[0];
        GalvoDexAppPicker.ShowCountryPicker(countryArray, "register_country_placeholder", "Country", string.Empty);

        yield return new WaitForSeconds(0.1f);

        GameObject registrationPanel = appController.panelController.GetPanelByName("Register").panelObject;
        NativeEditBox[] natives = registrationPanel.GetComponentsInChildren<NativeEditBox>();
        for (int i = 0; i < natives.Length; i++)
            natives[i].SetVisible(false);
    }

    /// <summary>
    /// "Dismiss" leaves the current country text unchanged. Either way, the native boxes hidden by
    /// DoCountryPicker become visible again after 0.05 s.
    /// </summary>
    public virtual IEnumerator PickerCallbackCountry(string picked) {
        if (picked != "Dismiss") {
            GameObject fieldObject = m3DStatic.FindObject(gameObject, "RCountryInput");
            if (fieldObject != null)
                fieldObject.GetComponent<Text>().text = picked;
        }

        yield return new WaitForSeconds(0.05f);

        GameObject registrationPanel = appController.panelController.GetPanelByName("Register").panelObject;
        NativeEditBox[] natives = registrationPanel.GetComponentsInChildren<NativeEditBox>();
        for (int i = 0; i < natives.Length; i++)
            natives[i].SetVisible(true);
    }
}
