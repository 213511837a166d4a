using UnityEngine;

/// <summary>
/// Garage and dealer screen driver. Every click is resolved by a raycast from UICam against UI
/// colliders, and the branch taken depends on dealerMode. The selected truck is always read from
/// PlayerPrefs "SelectedVehicle" and used as an index into truckPartsScript.upgrades.
/// </summary>
public class VehicleEditor : MonoBehaviour
{
    //Game Objects
    public Camera UICam;
    public GameObject[] truckSelectionButtons;
    public GameObject[] partTypeButtons;
    public GameObject[] nonEditorButtons;
    public GetTruckParts truckPartsScript;
    public UILabel vehicleBrandText;
    public UILabel vehicleNameText;
    public UILabel partText;
    public UILabel partPriceText;
    public UILabel partDescriptionText;
    public UILabel vehicleCostText;
    public UILabel moneyText;
    public GameObject[] colorSliders;
    public GameObject[] colorButtons;
    private float sliderDistance = 14.0f;
    private int editColor = 0;
    public ColorPicker carPicker;
    public GameObject carPickerCol;
    public ColorPicker rimPicker;
    public GameObject rimPickerCol;
    public Material vehicleMaterial;
    public Material rimMaterial;
    private int editPart = 0;
    public GameObject beedLockButton;
    public GameObject vehicleSelectionParent;
    public GameObject editorParent;
    public GameObject editButton;
    public GameObject partSliderParent;
    public GameObject applyPartButton;
    public GameObject applyPartCover;
    public GameObject colorButton;
    public GameObject sellButton;
    public GameObject colorSliderParent;
    public GameObject purchaseVehicle;
    public GameObject purchaseVehicleCash;
    public GameObject dealerButton;
    public GameObject barn;
    public GameObject showroom;
    public GameObject camFade;
    public GameObject goToDealer;
    public GameObject truckBase;
    public GameObject sellMenu;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject editorPlayButton;
	public UILabel sellPrice;
    public GameObject[] partSelectionArrows;
    public GameObject partSelectionSlider;
    private int partSliderSteps;
    private int partNumber;
    public float baseSize;
    public float highlightedSize;
    public Color highlightedColor;
    private bool keepPart = false;
    private int currentPart;
    
    //Part prices
    public int[] enginePrices;
    public int[] shockPrices;
    public int[] bodyKitPrices;
    public int rimPrice;
    public int[] tirePrices;
    public bool setMoney; //True for testing money
    public bool editMode = false; //True for editing mode on start
    public int setMoneyTo;

    //Stats
    public GameObject powerMeter;
    public GameObject powerMeterUpgrades;
    public GameObject speedMeter;
    public GameObject speedMeterUpgrades;

    //Dealer mode variables
    [HideInInspector] public bool canKeepVehicle = false;
    [HideInInspector] public bool dealerMode = false;
    [HideInInspector] public int dealerVehicle = 0;
    public GameObject shopIcon;
    public GameObject shopBackArrow;
    
    //Sell price
    private float price;

    //Sounds
    public AudioSource sounds;
    public AudioClip noMoney;
    public AudioClip purchase;
    public AudioClip changePart;
    public AudioClip installedPart;
    public AudioClip changePaint;
    public AudioClip menuWoosh;
    public AudioClip menuWooshUp;
    public AudioClip click;

    //Fade into dealer.
    private bool exitingDealer = false;

    //Buy cash menu
    public GameObject buyCashMenu;
    public GameObject buyCashYes;
    public GameObject buyCashNo;
    public MenuButtons menuScript;

    //editor sound
    public MotorSounds motorSounds;

    //tutorial
    public GameObject tutorial3;
    public GameObject tutorial4;

	//Reinstall cost
	public int reinstallPrice;

    //In-app trucks
    //As only one truck can be bought from PlayHaven at a time, 
    //whatever truck is being shown can be passed to this
    //and purchased via PlayHaven
    public InAppVehicle vehiclePurchase;

    // Use this for initialization
    void Start()
    {
        //Initialize editor

        //Starting size
        colorButton.transform.localScale = Vector3.one * baseSize;

        //Test Mode
        if (setMoney)
        {
            // Overwrites the saved balance on every start while setMoney is on.
            PlayerPrefs.SetInt("Money", setMoneyTo);
        }

        //Update money to saved amount
        UpdateMoney();

        //Start animation for apply part button
        iTween.ScaleTo(applyPartButton, iTween.Hash("y", .9f, "x", .95f, "easeType", "easeOutSine", "time", 1f, "loopType", "pingPong"));

        //Load garage
        loadGarage();

        //Next part to be edited
        editPart = 10;
    }

    // Update is called once per frame
    void Update()
    {
        //Check if it's dealer mode
        if (dealerMode)
        {
            //Check dealer input
            Dealer();
        }
        else
        {
            //Check editor mode
            Edit();
        }
    }

    /// <summary>
    /// Garage input. Part arrows write the previewed part straight into the selected TruckUpgrades.
    /// currentPart holds the installed value so revertParts can undo a preview that was never paid
    /// for, and keepPart is set once the part is bought, until an arrow starts the next preview.
    /// </summary>
    void Edit()
    {
        //Create mouse ray
        Ray mouseRay = UICam.ScreenPointToRay(Input.mousePosition);

        //Create ray hit var
        RaycastHit hit;

        //When clicked
        if (Input.GetMouseButtonDown(0))
        {
            //Check for collision with mouse ray
            if (Physics.Raycast(mouseRay, out hit, 100.0f))
            {
                //Play click sound for anything that doesnt actually do an action.
                if (hit.collider.tag == "DontClick")
                {
                    // Only plays a sound. A "DontClick" collider can still match one of the
                    // buttons checked below.
                    sounds.PlayOneShot(click);
                }

                //Buy cash cases
                if (hit.collider.gameObject == buyCashNo)
                {
                    buyCashMenu.SetActive(false);
                }
                else if (hit.collider.gameObject == buyCashYes)
                {
                    buyCashMenu.SetActive(false);
                    menuScript.IntoMenu(menuScript.storeMenu);
                }

                //Check for sell button
                if (hit.collider.gameObject == sellButton && vehicleBrandText.text != "Purchase")
                {

                    //Get selected truck
                    int selected = PlayerPrefs.GetInt("SelectedVehicle");

                    //Create temp var for vehicle info
                    TruckUpgrades info = truckPartsScript.upgrades[selected];

                    //Base price of vehicle
                    price = truckPartsScript.Bodies[info.vehicleType].GetComponent<TruckStats>().price;

                    //Calculate other parts
                    price += shockPrices[info.suspension];
                    // The values stored on the truck index these arrays directly, so each price
                    // array needs at least as many entries as that part has steps.
                    price += tirePrices[info.tires];
                    // Rims share one flat price whatever rim is fitted.
                    price += rimPrice;
                    price += enginePrices[info.engine];
                    price += bodyKitPrices[info.bodyKit];

                    //Sell for 60% of everything
                    price *= .6f;

                    //Set text on sell menu
                    sellPrice.text = price.ToString()+"?";

                    //Activate sell menu
                    sellMenu.SetActive(true);

                }
                else if (hit.collider.gameObject == noButton)
                {

                    //Disable sell menu
                    sellMenu.SetActive(false);

                }
                else if (hit.collider.gameObject == yesButton)
                {

                    //Disable sell menu
                    sellMenu.SetActive(false);

                    //Get selected vehciel
                    int selected = PlayerPrefs.GetInt("SelectedVehicle");

                    //Remove vehicle select
                    truckPartsScript.upgrades.RemoveAt(selected);

                    //Put selected vehicle back 
                    PlayerPrefs.SetInt("SelectedVehicle", selected - 1);

                    //Reload garage
                    loadGarage();

                    //Add money
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + Mathf.CeilToInt(price));

                    //Update money
                    UpdateMoney();

                    //Save
                    truckPartsScript.saveTrucks();
                }

                //Enable Dealer mode with fade
                if (hit.collider.gameObject == dealerButton || hit.collider.gameObject == goToDealer)
                {
                    iTween.FadeTo(camFade, iTween.Hash("alpha", 1.0f, "time", .5f));
                    // The 0.6 s delay lets the 0.5 s fade to black finish before the scene is
                    // swapped. A second click restarts the delay, so only one showroom truck is added.
                    CancelInvoke("EnableDealer");
                    Invoke("EnableDealer", .6f);
                }

                //Check for edit mode button
                if (hit.collider.gameObject == editButton && vehicleBrandText.text != "Purchase")
                {

                    //Check if not in edit mode.
                    if (editMode == false)
                    {

                        //Disable vehicle select
                        vehicleSelectionParent.SetActive(false);

                        //Make edit button look "pressed"
                        editButton.transform.localScale = Vector3.one * highlightedSize;
                        editButton.GetComponent<UIWidget>().color = highlightedColor;

                        //Animate tabs in
                        iTween.MoveTo(editorParent, iTween.Hash("y", 1.95f, "islocal", true, "easeType", "easeOutSine", "time", .5f));

                        //Set edit mode to true
                        editMode = true;

                        //Disable dealer button
                        dealerButton.SetActive(false);

                        // Play sound
                        sounds.PlayOneShot(menuWoosh);
                    }
                    else
                    {
                        DisableEditMode();
                    }
                }

                //Check if left or right arrow button clicked for vehicle types
                if (hit.collider.gameObject == truckSelectionButtons[0] || hit.collider.gameObject == truckSelectionButtons[1])
                {

                    //Get saved vehicle number
                    int number = PlayerPrefs.GetInt("SelectedVehicle");

                    //Start from past the last vehicle when the purchase slot is shown
                    if (vehicleBrandText.text == "Purchase")
                    {
                        number = truckPartsScript.upgrades.Count;
                    }

                    //If left arrow subtract 1, if right arrow add 1
                    if (hit.collider.gameObject == truckSelectionButtons[0] && number > 0)
                    {
                        number--;
                    }
                    else if (hit.collider.gameObject == truckSelectionButtons[1])
                    {
                        number++;
                    }

                    // Debug output of the new index.
                    print(number);

                    //Check if at minimum or below. If so, disable left arrow.
                    if (number <= 0)
                    {
                        truckSelectionButtons[0].SetActive(false);
                    }
                    else
                    {
                        truckSelectionButtons[0].SetActive(true);
                    }

                    //Check for above max. Allows for adding a new vehicle in game.
                    if (number > truckPartsScript.upgrades.Count - 1)
                    {
                        truckSelectionButtons[1].SetActive(false);
                        truckSelectionButtons[0].SetActive(true);
                        truckBase.SetActive(false);
                        goToDealer.SetActive(true);
                        vehicleBrandText.text = "Purchase";
                        vehicleNameText.text = "A New Vehicle";
                    }
                    else
                    {

                        //Player's selected vehicle
                        PlayerPrefs.SetInt("SelectedVehicle", number);

                        //Show vehicle, hide dealer link
                        truckBase.SetActive(true);
                        goToDealer.SetActive(false);

                        //Enable right arrow
                        truckSelectionButtons[1].SetActive(true);

                        //Show selected vehicle type
                        updateVehicleInfo(truckPartsScript.upgrades[number].vehicleType);

                        //Get vehicle parts
                        truckPartsScript.GetParts();

                        //Load colors of vehicle
                        setColors();

                        //Set edit slider
                        setPartNumber();

                        //Update stats
                        setStats();
                    }
                }

                //Set color mode
                if (hit.collider.gameObject == colorButton)
                {
                    // The button's scale doubles as the open or closed state of the colour panel:
                    // base size means closed.
                    if (colorButton.transform.localScale == Vector3.one * baseSize)
                    {
                        //Set default button size
                        colorButtons[editColor].transform.localScale = Vector3.one * 1.1f;
                        colorButtons[editColor].GetComponent<UIWidget>().color = highlightedColor;

                        //Animate sliders in and sliders out
                        partSliderParent.SetActive(false);
                        iTween.MoveTo(colorSliderParent, iTween.Hash("y", -2.8f, "islocal", true, "easeType", "easeOutSine", "time", .5f));

                        //Check if part has been changed, and preview mode is being used.
                        if (!keepPart && currentPart != partNumber)
                        {
                            //Revert parts
                            revertParts(editPart);
                        }

                        //Reset keep bool
                        keepPart = false;

                        //Reset colors
                        setColors();

                        //Reset parts
                        setParts();

                        //Set buttons down
                        foreach (GameObject partButton in partTypeButtons)
                        {
                            partButton.transform.localScale = Vector3.one * baseSize;
                            partButton.GetComponent<UIWidget>().color = Color.white;
                        }

                        //Set this button to highlighted
                        hit.collider.transform.localScale = Vector3.one * highlightedSize;
                        hit.collider.GetComponent<UIWidget>().color = highlightedColor;

                        // Play sound
                        sounds.PlayOneShot(menuWoosh);

                    }
                    else
                    {

                        //Animate sliders in and sliders out
                        partSliderParent.SetActive(false);
                        iTween.MoveTo(colorSliderParent, iTween.Hash("y", 22.8f, "islocal", true, "easeType", "easeOutSine", "time", .5f));

                        //Set this button to normal
                        hit.collider.transform.localScale = Vector3.one * baseSize;
                        hit.collider.GetComponent<UIWidget>().color = Color.white;

                        // Play sound
                        sounds.PlayOneShot(menuWooshUp);
                    }
                }
                else if (colorButton.transform.localScale != Vector3.one * baseSize && hit.collider.tag == "DontClick")
                {
                    // Play sound
                    sounds.PlayOneShot(menuWooshUp);
                }

                //Change part to a different one
                if (hit.collider.gameObject == partSelectionArrows[0])
                {

                    //Increase part number up to a maximum
                    partNumber++;
                    keepPart = false;
                    if (partNumber > partSliderSteps - 1)
                    {
                        partNumber = 0;
                    }

                    //Update stats
                    setParts();

                    //Preview changes
                    if (editPart != 3 && editPart != 0)
                    {
                        truckPartsScript.GetParts();
                    }
                    else
                    {
                        truckPartsScript.changeRims();
                    }

                    // Play sound
                    sounds.PlayOneShot(changePart);

                }
                else if (hit.collider.gameObject == partSelectionArrows[1])
                {

                    //Decrease part number down to a minimum
                    partNumber--;
                    keepPart = false;
                    if (partNumber < 0)
                    {
                        partNumber = partSliderSteps - 1;
                    }

                    //Update stats
                    setParts();


                    //Preview changes
                    if (editPart != 3 && editPart != 0)
                    {
                        truckPartsScript.GetParts();
                    }
                    else
                    {
                        truckPartsScript.changeRims();
                    }

                    // Play sound
                    sounds.PlayOneShot(changePart);
                }
                else if (hit.collider.gameObject == applyPartButton)
                {

                    //Check for prices and if enough money, save
                    checkPrices();
                }
                else if (hit.collider.gameObject == colorButtons[0])
                {

                    //Set primary color
                    editColor = 0;

                    //Reset colors
                    setColors();

                    //Make selected color button highlighted
                    colorButtons[1].transform.localScale = Vector3.one;
                    colorButtons[1].GetComponent<UIWidget>().color = Color.white;
                    hit.collider.transform.localScale = Vector3.one * 1.1f;
                    hit.collider.GetComponent<UIWidget>().color = highlightedColor;
                }
                else if (hit.collider.gameObject == colorButtons[1])
                {

                    //Set secondary color
                    editColor = 1;

                    //Reset colors
                    setColors();

                    //Make selected color button highlighted
                    colorButtons[0].transform.localScale = Vector3.one;
                    colorButtons[0].GetComponent<UIWidget>().color = Color.white;
                    hit.collider.transform.localScale = Vector3.one * 1.1f;
                    hit.collider.GetComponent<UIWidget>().color = highlightedColor;
                }
                else if (hit.collider.gameObject == beedLockButton)
                {

                    //Get selected vehicle
                    int selected = PlayerPrefs.GetInt("SelectedVehicle");

                    //Get beed lock number
                    int beeds = truckPartsScript.upgrades[selected].beeds;

                    //Add to number
                    beeds++;

                    //Keep in range, then save
                    if (beeds > 4)
                    {
                        beeds = 0;
                    }
                    truckPartsScript.upgrades[selected].beeds = beeds;

                    //Save
                    truckPartsScript.saveTrucks();

                    //Reveal parts
                    truckPartsScript.GetParts();
                }

                // Leaving the editor through these buttons rolls back a preview that was not
                // bought.
                foreach (GameObject button in nonEditorButtons)
                {
                    //Revert parts if button is clicked
                    if (hit.collider.gameObject == button && keepPart == false)
                    {
                        revertParts(editPart);
                    }
                }

                //Check for clicks on different part types
                for (int i = 0; i < partTypeButtons.Length; i++)
                {

                    //Check for click on part button
                    if (hit.collider.gameObject == partTypeButtons[i])
                    {

                        //Check if part button is already selected
                        if (i != editPart)
                        {

                            //Revert part
                            if (!keepPart && currentPart != partNumber)
                            {
                                revertParts(editPart);
                            }

                            //Reset keep bool
                            keepPart = false;

                            //Slide partSlider in, slide colorSlider out
                            partSliderParent.SetActive(true);
                            iTween.MoveTo(colorSliderParent, iTween.Hash("y", 22.8f, "islocal", true, "easeType", "easeOutSine", "time", .5f));

                            //Set editing part number
                            editPart = i;

                            //Update pointer information
                            setPartNumber();

                            //Update color button
                            setColors();

                            //Set buttons down
                            foreach (GameObject partButton in partTypeButtons)
                            {
                                partButton.transform.localScale = Vector3.one * baseSize;
                                partButton.GetComponent<UIWidget>().color = Color.white;
                            }

                            //Revert color button back to normal
                            colorButton.transform.localScale = Vector3.one * baseSize;
                            colorButton.GetComponent<UIWidget>().color = Color.white;

                            //Set this button to highlighted
                             hit.collider.transform.localScale = Vector3.one * highlightedSize;
                            hit.collider.GetComponent<UIWidget>().color = highlightedColor;
                            // setParts has to come after setPartNumber, because it needs the new
                            // partSliderSteps and currentPart.
                            setParts();
                        }
                        else
                        {

                            //Slide part slider out
                            partSliderParent.SetActive(false);
                            editPart = 10;

                            //Set buttons down
                            foreach (GameObject partButton in partTypeButtons)
                            {
                                partButton.transform.localScale = Vector3.one * baseSize;
                                partButton.GetComponent<UIWidget>().color = Color.white;
                            }
                        }
                    }
                }
            }
        }

        //Check if raycast is still present from previous click
        if (Input.GetMouseButton(0) && Physics.Raycast(mouseRay, out hit, 100.0f))
        {
            //Check if color picker has been pressed
            if (hit.collider.gameObject == carPickerCol)
            {
                //Get selected vehicle
                int selected = PlayerPrefs.GetInt("SelectedVehicle");

                //Set the color of the vehicle
                vehicleMaterial.color = carPicker.pickerColor;

                //Save
                TruckUpgrades.myColor color = new TruckUpgrades.myColor(carPicker.pickerColor.r, carPicker.pickerColor.g, carPicker.pickerColor.b);
                truckPartsScript.upgrades[selected].vehicleColor = color;
                truckPartsScript.saveTrucks();
            }
            else if (hit.collider.gameObject == rimPickerCol)
            {

                //Get selected vehicle
                int selected = PlayerPrefs.GetInt("SelectedVehicle");

                //Set the color of the rims
                rimMaterial.color = rimPicker.pickerColor;

                //Save
                TruckUpgrades.myColor color = new TruckUpgrades.myColor(rimPicker.pickerColor.r, rimPicker.pickerColor.g, rimPicker.pickerColor.b);
                truckPartsScript.upgrades[selected].rimColor = color;
                truckPartsScript.saveTrucks();
            }
        }

        if (Input.GetMouseButtonUp(0) && Physics.Raycast(mouseRay, out hit, 100.0f))
        {
            //Check if color picker has been pressed
            if (hit.collider.gameObject == carPickerCol)
            {
                sounds.PlayOneShot(changePaint);
            }
            else if (hit.collider.gameObject == rimPickerCol)
            {
                sounds.PlayOneShot(changePaint);
            }
        }
    }

    /// <summary>
    /// Leaves the part editor: an unbought preview is rolled back, labels and sliders are
    /// refreshed, and the garage controls come back. It is also called when entering the dealer, to
    /// reset the editor state.
    /// </summary>
    public void DisableEditMode()
    {
        //Revert part if it wasn't installed
        if (!keepPart && currentPart != partNumber)
        {
            revertParts(editPart);
        }

        //Reset
        keepPart = false;
        setColors();
        setParts();

        //Enable vehicle select
        vehicleSelectionParent.SetActive(true);

        //Make edit button look "un-pressed"
        editButton.transform.localScale = Vector3.one * baseSize;
        editButton.GetComponent<UIWidget>().color = Color.white;

        //Animate tabs out
        iTween.MoveTo(editorParent, iTween.Hash("y", 30f, "islocal", true, "easeType", "easeOutSine", "time", .5f));

        //Set edit mode to false
        editMode = false;

        //Enable dealer button
        dealerButton.SetActive(true);

        // Play sound
        sounds.PlayOneShot(menuWooshUp);
    }

    /// <summary>
    /// Works out the cost of the previewed part and buys it if the balance covers it. A part number
    /// already in the truck's comma list costs reinstallPrice. Tires only take that price when
    /// their list price is above reinstallPrice, so a cheaper tire never costs more to refit.
    /// </summary>
    void checkPrices()
    {

        //Get selected vehicle
        int selected = PlayerPrefs.GetInt("SelectedVehicle");

        //Create cost variable
        int cost = 0;

        //Check Part prices, prices should always be increasing that way the only
        //Part that will ever be in partNumber is the most expensive one.

        //Engine
        if (editPart == 0)
        {
            cost = enginePrices[partNumber];
			//Part is already installed so we just gotta reinstall it
            if(truckPartsScript.upgrades[selected].pEngine != null && 
                truckPartsScript.upgrades[selected].pEngine.Contains("," + partNumber.ToString() + ","))
            {
                cost = reinstallPrice;
            }
        }

        //Suspension (Shocks)
        else if (editPart == 1)
        {
            cost = shockPrices[partNumber];
            if (truckPartsScript.upgrades[selected].pSuspension != null &&
                truckPartsScript.upgrades[selected].pSuspension.Contains("," + partNumber.ToString() + ","))
            {
                cost = reinstallPrice;
            }
        }

        //Tires
        else if (editPart == 2)
        {
            cost = tirePrices[partNumber];
            if (truckPartsScript.upgrades[selected].pTires != null &&
                truckPartsScript.upgrades[selected].pTires.Contains("," + partNumber.ToString() + "," )
                && tirePrices[partNumber] > reinstallPrice)
            {
                cost = reinstallPrice;
            }
        }

        //Rims
        else if (editPart == 3)
        {
            cost = rimPrice;
            if (truckPartsScript.upgrades[selected].pRims != null &&
                truckPartsScript.upgrades[selected].pRims.Contains("," + partNumber.ToString() + ","))
            {
                cost = reinstallPrice;
            }
        }

        //Bodykit
        else if (editPart == 4)
        {
            cost = bodyKitPrices[partNumber];
            if (truckPartsScript.upgrades[selected].pBody != null &&
                 truckPartsScript.upgrades[selected].pBody.Contains("," + partNumber.ToString() + ",")
                && bodyKitPrices[partNumber] > reinstallPrice)
            {
                cost = reinstallPrice;
            }
        }

        //Check if there's enough money
        if (cost <= PlayerPrefs.GetInt("Money"))
        {
            //Reset keep bool
            keepPart = true;

            //Reduce money
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - cost);
            UpdateMoney();

            //Save installed parts
            SetInstalledParts();

            //Save everything
            setPartNumber();
            setParts();
            truckPartsScript.saveTrucks();

            //Play sound
            sounds.PlayOneShot(installedPart);

            //Play engine start sound if secect option is engine
            if (editPart == 0)
            {
                // Replays the engine start sound for the new engine.
                motorSounds.Start();
            }
        }
        else
        {
            //Part is NOT being kept
            keepPart = false;
            notEnoughMoneys();
        }
    }
    /// <summary>
    /// Records the bought part in the per-type comma list, for example ",0," then ",0,2,". An empty
    /// list is seeded with currentPart, the part fitted before the purchase, so that it can be
    /// refitted at reinstall price. Duplicates are skipped.
    /// </summary>
    void SetInstalledParts()
    {
        int selected = PlayerPrefs.GetInt("SelectedVehicle");

        //Check which part is being bought

        //Engine
        if (editPart == 0)
        {

            //Get installed parts info
            string parts = truckPartsScript.upgrades[selected].pEngine;

			//None installed. Add stock part.
			if(parts == null || parts == string.Empty)
			{
				parts = "," + currentPart.ToString() + ",";
			}
                 

            //Check if part being changed isn't stored already
            if (parts != null && !parts.Contains("," + partNumber.ToString() + ","))
            {
                //Add part number
                parts = parts + (partNumber.ToString() + ",");
            }

            //Store
            truckPartsScript.upgrades[selected].pEngine = parts;
        }

        //Suspension
        if (editPart == 1)
        {

            //Get installed parts info
            string parts = truckPartsScript.upgrades[selected].pSuspension;

			//None installed. Add stock part.
			if(parts == null || parts == string.Empty)
			{
				parts = "," + currentPart.ToString() + ",";
			}

            //Check if part being changed isn't stored already
            if (parts != null && !parts.Contains("," + partNumber.ToString() + ","))
            {
                //Add part number
                parts = parts + (partNumber.ToString() + ",");
            }

            //Store
            truckPartsScript.upgrades[selected].pSuspension = parts;
        }

        //Tires
        if (editPart == 2)
        {

            //Get installed parts info
            string parts = truckPartsScript.upgrades[selected].pTires;

			//None installed. Add stock part.
			if(parts == null || parts == string.Empty)
			{
				parts = "," + currentPart.ToString() + ",";
			}

            //Check if part being changed isn't stored already
            if (parts != null && !parts.Contains("," + partNumber.ToString() + ","))
            {
                //Add part number
                parts = parts + (partNumber.ToString() + ",");
            }

            //Store
            truckPartsScript.upgrades[selected].pTires = parts;
        }

        //Rims
        if (editPart == 3)
        {

            //Get installed parts info
            string parts = truckPartsScript.upgrades[selected].pRims;

			//None installed. Add stock part.
			if(parts == null || parts == string.Empty)
			{
				parts = "," + currentPart.ToString() + ",";
			}

            //Check if part being changed isn't stored already
            if (parts != null && !parts.Contains("," + partNumber.ToString() + ","))
            {
                //Add part number
                parts = parts + (partNumber.ToString() + ",");
            }

            //Store
            truckPartsScript.upgrades[selected].pRims = parts;
        }

        //Bodykit
        if (editPart == 4)
        {

            //Get installed parts info
            string parts = truckPartsScript.upgrades[selected].pBody;

			//None installed. Add stock part.
			if(parts == null || parts == string.Empty)
			{
				parts = "," + currentPart.ToString() + ",";
			}

            //Check if part being changed isn't stored already
            if (parts != null && !parts.Contains("," + partNumber.ToString() + ","))
            {
                //Add part number
                parts = parts + (partNumber.ToString() + ",");
            }

            //Store
            truckPartsScript.upgrades[selected].pBody = parts;
        }
    }

    /// <summary>
    /// Loads the stored part for editPart into partNumber and currentPart, and sets the number of
    /// slider steps. When editPart is not 0 to 4 both values are left unchanged.
    /// </summary>
    void setPartNumber()
    {
        //Get selected vehicle
        int selected = PlayerPrefs.GetInt("SelectedVehicle");

        //Set parts by type/
        if (editPart == 0)
        {
            partNumber = truckPartsScript.upgrades[selected].engine;
            partSliderSteps = truckPartsScript.engineSpeeds.Length;
        }
        else if (editPart == 1)
        {
            partNumber = truckPartsScript.upgrades[selected].suspension;
            partSliderSteps = truckPartsScript.suspensionLengths.Length;
        }
        else if (editPart == 2)
        {
            partNumber = truckPartsScript.upgrades[selected].tires;
            partSliderSteps = truckPartsScript.tireMeshes.Length;
            if (truckPartsScript.upgrades[selected].vehicleType == 8)
            {
                //Special edge case for death truck since the 8th tire set looks crappy.
                partSliderSteps = 7;
            }
        }
        else if (editPart == 3)
        {
            partNumber = truckPartsScript.upgrades[selected].rims;
            partSliderSteps = truckPartsScript.rimMeshes.Length;
        }
        else if (editPart == 4)
        {
            partNumber = truckPartsScript.upgrades[selected].bodyKit;
            // Body styles are fixed at 2 steps.
            partSliderSteps = 2;
        }

        //Update number
        currentPart = partNumber;

        //Move slider to part number
        partSelectionSlider.transform.localPosition = new Vector3((sliderDistance / (partSliderSteps - 1)) * partNumber - sliderDistance / 2.0f, 0.0f, -2.0f);


        //Updated stat values
        Invoke("setStats", .2f);
    }

    /// <summary>
    /// Writes partNumber into the selected truck's upgrade for editPart and refreshes the label,
    /// description and price text. Apply is only enabled when the preview differs from currentPart.
    /// </summary>
    void setParts()
    {
        //Disable beed lock button
        beedLockButton.SetActive(false);

        //Get selected vehicle number
        int selected = PlayerPrefs.GetInt("SelectedVehicle");

        //Update specific information
        if (editPart == 0)
        {
            truckPartsScript.upgrades[selected].engine = partNumber;
            partText.text = "Engine Upgrade " + (partNumber + 1);
            partDescriptionText.text = "Power over difficult obstacles\nwith a better engine!";
            partPriceText.text = enginePrices[partNumber].ToString();
            if (truckPartsScript.upgrades[selected].pEngine != null &&
                truckPartsScript.upgrades[selected].pEngine.Contains("," + partNumber.ToString() + ","))
            {
                partPriceText.text = reinstallPrice.ToString();
            }
        }
        else if (editPart == 1)
        {
            truckPartsScript.upgrades[selected].suspension = partNumber;
            partText.text = "Suspension Upgrade " + (partNumber + 1);
            partDescriptionText.text = "Give your ride more ground clearance\nwith a lift kit!";
            partPriceText.text = shockPrices[partNumber].ToString();
            if (truckPartsScript.upgrades[selected].pSuspension != null &&
                truckPartsScript.upgrades[selected].pSuspension.Contains("," + partNumber.ToString() + ","))
            {
                partPriceText.text = reinstallPrice.ToString();
            }
        }
        else if (editPart == 2)
        {
            truckPartsScript.upgrades[selected].tires = partNumber;
            partText.text = "Tire Upgrade " + (partNumber + 1);
            partDescriptionText.text = "Drive over larger objects\nwith bigger tires!";
            partPriceText.text = tirePrices[partNumber].ToString();

			//Make sure not the 0 Stock tires
            if (truckPartsScript.upgrades[selected].pTires != null &&
                truckPartsScript.upgrades[selected].pTires.Contains("," + partNumber.ToString() + ",")
                && tirePrices[partNumber] > reinstallPrice)
            {
                partPriceText.text = reinstallPrice.ToString();
            }
        }
        else if (editPart == 3)
        {
            truckPartsScript.upgrades[selected].rims = partNumber;
            partText.text = "Rim " + (partNumber + 1);
            partDescriptionText.text = "Add some style to your ride\nwith new rims!";
            partPriceText.text = rimPrice.ToString();
            if (truckPartsScript.upgrades[selected].pRims != null &&
                truckPartsScript.upgrades[selected].pRims.Contains("," + partNumber.ToString() + ","))
            {
                partPriceText.text = reinstallPrice.ToString();
            }

            //Enable beed lock
            beedLockButton.SetActive(true);
        }
        else if (editPart == 4)
        {
            truckPartsScript.upgrades[selected].bodyKit = partNumber;
            partText.text = "Body Style " + (partNumber + 1);
            // The body style shares the rim description text.
            partDescriptionText.text = "Add some style to your ride\nwith new rims!";
            partPriceText.text = bodyKitPrices[partNumber].ToString();
            if (truckPartsScript.upgrades[selected].pBody != null &&
                truckPartsScript.upgrades[selected].pBody.Contains("," + partNumber.ToString() + ",")
                && bodyKitPrices[partNumber] > reinstallPrice)
            {
                partPriceText.text = reinstallPrice.ToString();
            }
        }

        //Check if current part differs from editing part
        if (currentPart != partNumber)
        {
            //Allow "Apply" button
            applyPartButton.SetActive(true);
            applyPartCover.SetActive(false);
        }
        else
        {
            //Disallow "Apply" button;
            applyPartButton.SetActive(false);
            applyPartCover.SetActive(true);
        }

        //Move slider to part number
        partSelectionSlider.transform.localPosition = new Vector3((sliderDistance / (partSliderSteps - 1)) * partNumber - sliderDistance / 2.0f, 0.0f, -0.05f);


        //Updated stat values
        Invoke("setStats", .2f);


    }

    /// <summary>
    /// Puts currentPart back into the field for oldEditPart, resets partNumber and rebuilds the
    /// truck. When oldEditPart is not 0 to 4 only the rebuild happens.
    /// </summary>
    void revertParts(int oldEditPart)
    {

        //Get selected vehicle number
        int selected = PlayerPrefs.GetInt("SelectedVehicle");

        //Update specific information
        if (oldEditPart == 0)
        {
            truckPartsScript.upgrades[selected].engine = currentPart;
        }
        else if (oldEditPart == 1)
        {
            truckPartsScript.upgrades[selected].suspension = currentPart;
        }
        else if (oldEditPart == 2)
        {
            truckPartsScript.upgrades[selected].tires = currentPart;
        }
        else if (oldEditPart == 3)
        {
            truckPartsScript.upgrades[selected].rims = currentPart;
        }
        else if (oldEditPart == 4)
        {
            truckPartsScript.upgrades[selected].bodyKit = currentPart;
        }

        //Revert visual changes
        partNumber = currentPart;
        truckPartsScript.GetParts();



    }

    void setColors()
    {

        int number = PlayerPrefs.GetInt("SelectedVehicle");
        Color editingColor = Color.white;

        //Get truck material color
        if (editColor == 0)
        {
            TruckUpgrades.myColor savedColor = truckPartsScript.upgrades[number].vehicleColor;

            //Set editing variable
            editingColor = new Color(savedColor.r, savedColor.g, savedColor.b);
        }
        else
        {

            //Get rim material color
            TruckUpgrades.myColor savedColor = truckPartsScript.upgrades[number].rimColor;

            //Set editing variable
            editingColor = new Color(savedColor.r, savedColor.g, savedColor.b);
        }

        //Update sliders depending on editcolor
        colorSliders[0].transform.localPosition = new Vector3((editingColor.r - 0.05f) * 6.0f - 3.0f, 0.0f, -0.5f);
        colorSliders[1].transform.localPosition = new Vector3((editingColor.g - 0.05f) * 6.0f - 3.0f, 0.0f, -0.5f);
        colorSliders[2].transform.localPosition = new Vector3((editingColor.b - 0.05f) * 6.0f - 3.0f, 0.0f, -0.5f);
    }

    void setStats()
    {
        //Animate stat bars
        iTween.ScaleTo(powerMeter, iTween.Hash("x", truckPartsScript.baseForce * .00005f, "easeType", "easeOutSine", "Time", .5f));
        iTween.ScaleTo(speedMeter, iTween.Hash("x", truckPartsScript.baseSpeed * .0002f, "easeType", "easeOutSine", "Time", .5f));

        iTween.ScaleTo(powerMeterUpgrades, iTween.Hash("x", truckPartsScript.upgradeForce * .01f, "easeType", "easeOutSine", "Time", .5f));
        iTween.ScaleTo(speedMeterUpgrades, iTween.Hash("x", truckPartsScript.upgradeSpeed * .02f, "easeType", "easeOutSine", "Time", .5f));
    }

    /// <summary>
    /// Runs behind the black fade. A blank TruckUpgrades is added at the end of the list as the
    /// showroom truck, and dealerVehicle holds its index until it is bought or removed on exit.
    /// </summary>
    void EnableDealer()
    {
        //Set Dealer vehicle
        dealerVehicle = truckPartsScript.upgrades.Count;

        //Add new vehicle to vehicle list test.
        truckPartsScript.upgrades.Add(new TruckUpgrades());

        //Enable dealer mode
        truckBase.SetActive(true);
        truckSelectionButtons[0].SetActive(true);
        truckSelectionButtons[1].SetActive(true);
        barn.SetActive(false);
        showroom.SetActive(true);
        purchaseVehicle.SetActive(true);
        dealerMode = true;
        editButton.SetActive(false);
        goToDealer.SetActive(false);
        shopIcon.SetActive(false);
        shopBackArrow.SetActive(true);
        sellButton.SetActive(false);
        editorPlayButton.SetActive(false);

        //Show saved vehicle type in dealer vehicle
        updateVehicleInfo(truckPartsScript.upgrades[dealerVehicle].vehicleType);

        //Allow vehicle parts to be displayed
        truckPartsScript.selectTruck = dealerVehicle;
        truckPartsScript.dealer = true;

        //Get vehicle parts
        truckPartsScript.GetParts();

        //Load colors of vehicle
        setColors();

        //Set edit slider
        setPartNumber();

        //Update stats
        setStats();

        //Exit edit mode
        DisableEditMode();

        //Remove black.
        iTween.FadeTo(camFade, iTween.Hash("alpha", 0f, "time", .5f));
    }

    public void DisableDealerWithFade()
    {

        //Save
        truckPartsScript.saveTrucks();

        // Guards against a second exit during the fade. Otherwise DisableDealer would run twice
        // and remove two entries.
        if (!exitingDealer)
        {
            //Fade and exit
            exitingDealer = true;
            iTween.FadeTo(camFade, iTween.Hash("alpha", 1.0f, "time", .5f));
            Invoke("DisableDealer", .6f);
        }
    }

    /// <summary>
    /// The showroom truck is kept only when SelectedVehicle points at it, which is the case after a
    /// purchase. Otherwise the placeholder entry is removed before the list is saved.
    /// </summary>
    public void DisableDealer()
    {
        //Get selected truck
        int selected = PlayerPrefs.GetInt("SelectedVehicle");

        //Print for testin
        print(selected + " : " + dealerVehicle);

        //Check if dealer vehicle is not the selected vehicle
        if (selected != dealerVehicle)
        {
            //Remove dealer vehicle
            truckPartsScript.upgrades.RemoveAt(dealerVehicle);
        }

        //Save
        truckPartsScript.saveTrucks();

        //Disable dealer mode
        truckPartsScript.dealer = false;
        truckBase.SetActive(true);
        shopIcon.SetActive(true);
        shopBackArrow.SetActive(false);

        if (selected == 0)
        {
            truckSelectionButtons[0].SetActive(false);
        }

        barn.SetActive(true);
        showroom.SetActive(false);
        purchaseVehicle.SetActive(false);
        dealerMode = false;
        editButton.SetActive(true);
        sellButton.SetActive(true);
        editorPlayButton.SetActive(true);

        //Disable vehicle purchase button
        purchaseVehicleCash.SetActive(false);

        //Load truck
        loadGarage();

        //Remove black.
        iTween.FadeTo(camFade, iTween.Hash("alpha", 0f, "time", .5f));

        //Disable bool
        exitingDealer = false;
    }

    void Dealer()
    {

        if (Input.GetMouseButtonDown(0))
        {
            //Create mouse ray
            Ray mouseRay = UICam.ScreenPointToRay(Input.mousePosition);

            //Create ray hit var
            RaycastHit hit;

            //Check for collision with mouse ray
            if (Physics.Raycast(mouseRay, out hit, 100.0f))
            {
                //Buy cash cases
                if (hit.collider.gameObject == buyCashNo)
                {
                    buyCashMenu.SetActive(false);
                }
                else if (hit.collider.gameObject == buyCashYes)
                {
                    buyCashMenu.SetActive(false);
                    menuScript.IntoMenu(menuScript.storeMenu);
                }

                //Check for dealer vehicle type menus
                if (hit.collider.gameObject == truckSelectionButtons[0] || hit.collider.gameObject == truckSelectionButtons[1])
                {

                    //Get vehicle number
                    int typeNumber = truckPartsScript.upgrades[dealerVehicle].vehicleType;

                    //If left arrow subtract 1, if right arrow add 1
                    if (hit.collider.gameObject == truckSelectionButtons[0])
                    {
                        typeNumber--;
                    }
                    else
                    {
                        typeNumber++;
                    }

                    //Check if at max or at min.
                    if (typeNumber < 0)
                    {
                        typeNumber = (truckPartsScript.Bodies.Length - 1);
                    }
                    else if (typeNumber > (truckPartsScript.Bodies.Length - 1))
                    {
                        typeNumber = 0;
                    }

                    //Check if vehicle requires money
                    if (typeNumber > 6 && typeNumber < 10 && PlayerPrefs.GetInt("PurchaseVehicle" + (typeNumber - 7)) == 0)
                    {
                        //Allow vehicle purchase
                        purchaseVehicleCash.SetActive(true);
                    }
                    else
                    {
                        //Disable button
                        purchaseVehicleCash.SetActive(false);
                    }

                    //Revert parts
                    truckPartsScript.upgrades[dealerVehicle] = new TruckUpgrades();

                    //Get saved vehciel in dealer vehicle
                    truckPartsScript.upgrades[dealerVehicle].vehicleType = typeNumber;

                    //Show vehicle type
                    updateVehicleInfo(typeNumber);

                    //Get vehicle parts
                    truckPartsScript.GetParts();

                    //Load colors of vehicle
                    setColors();

                    //Set edit slider
                    setPartNumber();

                    //Update stats
                    setStats();
                }
                else if (hit.collider.gameObject == purchaseVehicle)
                {

                    //Get vehicle number
                    int typeNumber = truckPartsScript.upgrades[dealerVehicle].vehicleType;

                    //Get cost of vehicle
                    int cost = truckPartsScript.Bodies[typeNumber].GetComponent<TruckStats>().price;

                    //Check if enough money
                    if (PlayerPrefs.GetInt("Money") >= cost)
                    {
                        //Reduce money
                        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - cost);
                        UpdateMoney();

                        //Fade and exit
                        DisableDealerWithFade();

                        //Change selected vehicle to dealer vehicle
                        PlayerPrefs.SetInt("SelectedVehicle", dealerVehicle);

                        //Reload garage()
                        loadGarage();

                        //Tutorial progress check
                        if (tutorial3.activeSelf)
                        {
                            tutorial4.SetActive(true);
                        }
                    }
                    else
                    {
                        notEnoughMoneys();
                    }
                }
                else if (hit.collider.gameObject == purchaseVehicleCash)
                {
                    //Product index is the vehicle type offset by 7
                    int product = truckPartsScript.upgrades[dealerVehicle].vehicleType - 7;

                    //Check PlayHaven for truck info
                    //If a truck is said to be purchased and
                    //VehicleBuy function is called, the money will fall in.
                    vehiclePurchase.BuyVehicle(product);
                }
                else if (hit.collider.gameObject == dealerButton)
                {

                    //Exit
                    DisableDealerWithFade();

                    //Check if vehicle is empty, prevents imaginary vehicles
                    if (dealerVehicle == 0)
                    {
                        truckPartsScript.upgrades.RemoveAt(dealerVehicle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the truck at SelectedVehicle. Negative values are clamped to 0. An index past the end
    /// shows the purchase slot, with a link to the dealer.
    /// </summary>
    void loadGarage()
    {

        //Load saved trucks
        //Check if selected vehicle is -1, save 0 if true.
        if (PlayerPrefs.GetInt("SelectedVehicle") < 0)
        {
            PlayerPrefs.SetInt("SelectedVehicle", 0);
        }

        //Get last chosen vehicle
        int selectedVehicle = PlayerPrefs.GetInt("SelectedVehicle");

        //Check if at minimum or below. If so, disable left arrow.
        if (selectedVehicle == 0)
        {
            truckSelectionButtons[0].SetActive(false);
        }

        //Check for above max. Allows for adding a new vehicle in game
        if (selectedVehicle > truckPartsScript.upgrades.Count - 1)
        {
            truckSelectionButtons[1].SetActive(false);
            truckBase.SetActive(false);
            goToDealer.SetActive(true);

            vehicleBrandText.text = "Purchase";
            vehicleNameText.text = "A New Vehicle";
        }
        else
        {

            //Updat information
            truckPartsScript.GetParts();

            //Load colors of vehicle
            setColors();

            //Set edit slider
            setPartNumber();

            //Update stats
            setStats();

            //Set vehicle information
            updateVehicleInfo(truckPartsScript.upgrades[selectedVehicle].vehicleType);
        }
    }

    /// <summary>
    /// Shakes the money label and opens the buy-cash menu 0.5 s later.
    /// </summary>
    void notEnoughMoneys()
    {

        //Reset shake and move tweens
        moneyText.GetComponent<TweenColor>().Reset();
        moneyText.GetComponent<TweenScale>().Reset();

        //Play tweens
        moneyText.GetComponent<TweenColor>().Play();
        moneyText.GetComponent<TweenScale>().Play();

        //Play no money sound
        sounds.PlayOneShot(noMoney);

        //Enable no money thing.
        Invoke("enableCashMenu", .5f);
    }

    void enableCashMenu()
    {
        buyCashMenu.SetActive(true);
    }

    public void UpdateMoney()
    {
        //Update visual
        moneyText.text = PlayerPrefs.GetInt("Money").ToString();

        //Make sound if not loading, so it doesnt ruin it
        if (Time.timeSinceLevelLoad > .5f)
        {
            sounds.PlayOneShot(purchase);
        }
    }

    void updateVehicleInfo(int vehicleType)
    {

        //Set truck vehicle information
        vehicleBrandText.text = truckPartsScript.Bodies[vehicleType].GetComponent<TruckStats>().manufacturer;
        vehicleNameText.text = truckPartsScript.Bodies[vehicleType].GetComponent<TruckStats>().name;
        vehicleCostText.text = truckPartsScript.Bodies[vehicleType].GetComponent<TruckStats>().price.ToString();

    }
}
